/*
 * Holds a .clsx file path, which is stored only once Program.verifyFile accepts it. A
 * StatusException from the check becomes one asking for a valid .clsx file.
 */
using Return_Status;

namespace CLS_Utility
{
    public class ClsxFile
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

        public ClsxFile()
        {
            sFile = string.Empty;
            isFileValid = false;
        }

        public void setFile(string file)
        {
            try
            {
                Program.verifyFile(file);
                // This is assigned after the check, so a rejected path leaves the previous name
                // and isValid unchanged.
                sFile = file;
                isFileValid = true;
            }
            catch (StatusException e)
            {
                throw new StatusException(
                    StatusType.ERROR,
                    ".clsx {0} Please select a valid .clsx file\n\n",
                    e.Message
                    );
            }
        }
        public string getFile()
        {
            // An unset path reads as null.
            return (string.IsNullOrEmpty(sFile)) ? null : sFile;
        }
    }
}
