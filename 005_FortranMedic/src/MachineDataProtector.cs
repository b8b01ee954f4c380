/*
 * Fixes the DPAPI scope to the local machine, with no extra entropy.
 */
using System.Security.Cryptography;

public sealed class MachineDataProtector : DataProtector
{
	public MachineDataProtector()
	{
		this.Scope = DataProtectionScope.LocalMachine;
		this.Entropy = null;
	}
}
