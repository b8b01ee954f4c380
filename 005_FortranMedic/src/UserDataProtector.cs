/*
 * Fixes the DPAPI scope to the current user, with no extra entropy.
 */
using System.Security.Cryptography;

public sealed class UserDataProtector : DataProtector
{
	public UserDataProtector()
	{
		this.Scope = DataProtectionScope.CurrentUser;
		this.Entropy = null;
	}
}
