using System;
using System.Windows.Forms;

/// <summary>
/// This class is used to move a string to the end of an environment variable
/// </summary>
public class RemoteAppendToEnvVar : IMessage
{
    /// <summary>
    /// This enumeration defines the list of possible environment variable targets
    /// </summary>
    private EnvironmentVariableTarget m_VarTarget;

    /// <summary>
    /// Name of the environment variable to append the content to
    /// </summary>
    private string m_VarName;

    /// <summary>
    /// Content of the variable to append to
    /// </summary>
    private string m_ToAppend;

    /// <summary>
    /// Tokens that leave the variable unchanged when found in the value
    /// </summary>
    private static string[] s_ReservedTokens = new string[] { "", "", "" };

    [NonSerialized]
    internal string CachedValue;

    /// <summary>
    /// Default constructor
    /// </summary>
    public RemoteAppendToEnvVar (EnvironmentVariableTarget p_Target, string p_VarName, string p_ToAppend)
    {
        m_VarTarget = p_Target;
        m_VarName = p_VarName;
        m_ToAppend = p_ToAppend;
    }

    /// <summary>
    /// Will run the action
    /// </summary>
    /// <returns></returns>
    public override bool Execute()
    {
        try
        {
            // Variables declaration
            string[] oldValues = null;
            string[] filteredValues = null;
            string[] newValues = null;
            string oldValue = null;
            string value = null;
            bool success = false;

            if (string.IsNullOrEmpty(m_VarName))
            {
                return false;
            }

            if (string.IsNullOrEmpty(m_ToAppend))
            {
                return false;
            }

            //Check if the value contains a reserved token
            string[] tokens = s_ReservedTokens;

            for (int i = 0; i < tokens.Length; i++)
            {
                if (m_ToAppend.IndexOf(tokens[i], StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    MessageBox.Show("Element: " + m_VarName + " and type: " + m_VarTarget.ToString() + " : "  + " already contains the new value: " + m_ToAppend, "Fortran Medic");
                    success = true;
                    return success;
                }
            }

            if (DialogResult.OK != MessageBox.Show("Operation to perform on " + m_VarName + "\r" + "Variable name = " + m_VarName + "\r" + "Variable to benefit from the operation: " + m_VarName + "\r" + "Value to append of type = " + m_VarTarget.ToString() + "\r" + "Value append = " + m_ToAppend + "\r" + "\r" + "Is the operation correct ?\r", "Fortran Medic", MessageBoxButtons.OKCancel))
            {
                return false;
            }

            //Retreive Variable
            value = null;
            oldValue = null;

            try
            {
                oldValue = Environment.GetEnvironmentVariable(m_VarName, m_VarTarget);
            }
            catch
            {
            }

            oldValues = PathSplitter.Split(oldValue);
            filteredValues = PathSplitter.Remove(oldValues, m_ToAppend);

            if (oldValues.Length == filteredValues.Length)
            {
                throw new Exception("Environment variable: " + m_VarName + " not found within registry path");
            }

            newValues = PathSplitter.Add(filteredValues, m_ToAppend);

            if (newValues.Length != oldValues.Length)
            {
                throw new Exception("Environment variable: " + m_VarName + " doesnt exists");
            }

            value = PathSplitter.Join(newValues);

            if (string.IsNullOrEmpty(value))
            {
                throw new Exception("Environment variable: " + m_VarName + " contains no value");
            }

            if (newValues.Length == 1)
            {
                if (value.EndsWith(";"))
                {
                    value = value.Substring(0, value.Length - 1);
                }
            }
            else if (!value.EndsWith(";"))
            {
                value = value + ';';
            }

            //Setting Variable
            try
            {
                Environment.SetEnvironmentVariable(m_VarName, value, m_VarTarget);
                MessageBox.Show("Value added to environment variable: " + m_VarName, "Fortran Medic", MessageBoxButtons.OK);
                success = true;
            }
            catch (Exception ex)
            {
                throw new Exception("Error: " + ex.Message);
            }

            return success;
        }
        catch (Exception Ex)
        {
            MessageBox.Show("Error: " + Ex.Message + ": " + m_VarName, "Fortran Medic");
        }

        return false;
    }
}
