/*
 * Holds the project (clsx) and configuration (cfg) input file objects and checks candidate paths.
 * setFiles tries to set both files even when the first one fails, so a single error can report
 * problems with both.
 */
using System.IO;
using static CLS_Utility.Program;
using Return_Status;

namespace CLS_Utility
{
    public class InputFiles
    {
        public ClsxFile oClsxFile;
        public CfgFile oCfgFile;

        public InputFiles()
        {
            oClsxFile = new ClsxFile();
            oCfgFile = new CfgFile();
        }

        /// <summary>
        /// Checks in order: empty path, missing file, zero length; the first failure sets rs and
        /// returns false. A null path is not equal to string.Empty but fails File.Exists, so it is
        /// reported as not existing.
        /// </summary>
        public bool verifyFile(string file, out ReturnStatus rs)
        {
            if (file == string.Empty)
            {
                rs = new ReturnStatus(false, "file, missing file path.\n", 1, true);
                return false;
            }
            if (!File.Exists(file))
            {
                rs = new ReturnStatus(false, "file does not exist.\n", 1, true);
                return false;
            }
            FileInfo fi = new FileInfo(file);
            if (fi.Length == 0)
            {
                rs = new ReturnStatus(false, "file is empty and has no contents.\n", 1, true);
                return false;
            }
            rs = new ReturnStatus();
            return true;
        }

        public void setFiles(string clsx_file, string cfg_file)
        {
            string message = string.Empty;
            bool errorp = false;
            try {
                oClsxFile.setFile(clsx_file);
            }
            catch (StatusException e)
            {
                message = string.Format("{0}", e.Message);
                errorp = true;
            }
            // Runs even when the clsx file failed, so both errors can be joined.
            try
            {
                oCfgFile.setFile(cfg_file);
            }
            catch (StatusException e)
            {
                // The messages are joined with a newline only when both files failed.
                if ( !string.IsNullOrEmpty(message) )
                {
                    message = string.Format("{0}\n{1}", message, e.Message);
                }
                else
                {
                    message = string.Format("{0}", e.Message);
                }
                errorp = true;
            }
            // Both failures become one StatusException of type ERROR carrying the joined message.
            if (errorp)
            {
                throw new StatusException(StatusType.ERROR, message);
            }
        }

    } // Inputfiles
} // CLS_Utility
