/*
 * Holds the path to a .cfg file and whether it passed Program.verifyFile. Callers set it through
 * setFile, then read isValid and getFile. A StatusException from the check is rethrown with a
 * prompt to enter .cfg data.
 */
using Return_Status;

namespace CLS_Utility
{
    public class CfgFile
    {
        string sFile;
        bool isFileValid;
        public bool isValid
        {
            get
            {
                return isFileValid;
            }
        }

        public CfgFile()
        {
            sFile = string.Empty;
            isFileValid = false;
        }

        public void setFile(string file)
        {
            try
            {
                // An empty argument keeps the earlier name but is still passed to the check.
                if (!string.IsNullOrEmpty(file))
                {
                    sFile = file;
                }
                Program.verifyFile(file);
                isFileValid = true;
            }
            catch (StatusException e)
            {
                throw new StatusException(StatusType.ERROR, ".cfg {0} Please enter data to create .cfg file.\n", e.Message);
            }
        }
        public string getFile()
        {
            // An unset path reads as null.
            return ( string.IsNullOrEmpty( sFile ) ) ? null : sFile;
        }
    }
}
