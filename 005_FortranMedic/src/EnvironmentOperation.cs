using System;
using System.Windows.Forms;

/// <summary>
/// This class is used to remove a string from an environment variable
/// </summary>
public class EnvironmentOperation : IMessage
{
    /// <summary>
    /// Optional text shown before the confirmation message
    /// </summary>
    private string m_Prefix;

    /// <summary>
    /// This enumeration defines the list of possible environment variable targets
    /// </summary>
    private EnvironmentVariableTarget m_Target;

    /// <summary>
    /// Name of the environment variable to edit
    /// </summary>
    private string m_VarName;

    /// <summary>
    /// Content to remove from the variable
    /// </summary>
    private string m_ToRemove;

    /// <summary>
    /// Tokens that leave the variable unchanged when found in the value
    /// </summary>
    private static string[] s_ReservedTokens = new string[] { "", "", "" };

    [NonSerialized]
    internal string CachedValue;

    /// <summary>
    /// Constructor without prefix
    /// </summary>
    public EnvironmentOperation (EnvironmentVariableTarget p_Target, string p_VarName, string p_ToRemove)
    {
        m_Prefix = null;
        m_Target = p_Target;
        m_VarName = p_VarName;
        m_ToRemove = p_ToRemove;
    }

    /// <summary>
    /// Constructor with a prefix for the confirmation message
    /// </summary>
    public EnvironmentOperation (string p_Prefix, EnvironmentVariableTarget p_Target, string p_VarName, string p_ToRemove)
    {
        m_Prefix = p_Prefix;
        m_Target = p_Target;
        m_VarName = p_VarName;
        m_ToRemove = p_ToRemove;
    }

    /// <summary>
    /// Will remove a string from an environment variable
    /// </summary>
    /// <returns></returns>
    public override bool Execute()
    {
        try
        {
            // Variables declaration
            string prefix = null;
            bool success = false;

            if (string.IsNullOrEmpty(m_VarName))
            {
                return false;
            }

            if (string.IsNullOrEmpty(m_ToRemove))
            {
                return false;
            }

            //Check if the value contains a reserved token
            string[] tokens = s_ReservedTokens;

            for (int i = 0; i < tokens.Length; i++)
            {
                if (m_ToRemove.IndexOf(tokens[i], StringComparison.InvariantCultureIgnoreCase) > 0)
                {
                    MessageBox.Show("Environment variable of type: " + m_Target.ToString() + " left unchanged for value: " + m_ToRemove, "Fortran Medic");
                    success = true;
                    return success;
                }
            }

            prefix = (m_Prefix != null) ? m_Prefix + "\r" : "";

            if (DialogResult.OK != MessageBox.Show(prefix + "Operation to perform on " + m_VarName + "\r" + "Variable name = " + m_VarName + "\r" + "Value to remove of type = " + m_Target.ToString() + "\r" + "Value to remove = " + m_ToRemove + "\r" + "\r" + "Is the operation correct ?\r", "Fortran Medic", MessageBoxButtons.OKCancel))
            {
                return false;
            }

            success = EnvVarEditor.RemovePathEntry(m_Target, m_VarName, m_ToRemove);

            if (success)
            {
                MessageBox.Show("Value removed from environment variable: " + m_VarName, "Fortran Medic", MessageBoxButtons.OK);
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
