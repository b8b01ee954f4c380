/*
 * Drives the network part of the settings form. It reads the address mode, IP address and stored
 * class from RegistryConfig, picks a current class, and from that class sets the numeric class
 * input's range and the address labels. UpdateNetworkControls clamps the stored class into that
 * range, shows the matching address prefix through ShowAddress and FormatAddress, and writes the
 * clamped class back. OnNetworkClassChanged refreshes the address display only while ipSpecified,
 * which UpdateNetworkControls sets, is true. ShowReport3 builds a message whose sections depend on
 * which LM versions are selected.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using SetupTool;

/// <summary>
/// 回線設定画面
/// IPアドレスなどネットワークの設定を行う
/// </summary>
public partial class MainForm : Form
{
	#region メソッド
	/// <summary>
	/// ネットワーク関連の表示を更新する
	/// </summary>
	private void UpdateNetworkControls()
	{
		try
		{
			// currentClass decides both the label text here and the lower bound of the class input
			// further down.
			eNetworkClass currentClass;
			//設定されている値から表示を設定
			if (RegistryConfig.AddressMode == eSpecifiedType.SpecifiedIP)
			{
				//IPアドレスが指定されている場合
				currentClass = NetworkClassHelper.GetAddressClass(RegistryConfig.IpAddress);
				classLabel.Text = NetworkClassHelper.FormatNetworkClass(currentClass);
				detailLabel.Text = FormatAddress(currentClass, RegistryConfig.IpAddress);
				detailLabel.Enabled = true;
				addressLabel.Text = FormatAddress(currentClass, RegistryConfig.IpAddress);
				addressLabel.Enabled = true;
				// This flag is the only thing that lets OnNetworkClassChanged redraw the address,
				// so it stays false in the two branches below.
				ipSpecified = true;
			}
			else if (RegistryConfig.AddressMode == eSpecifiedType.Default)
			{
				//初期化の場合
				currentClass = eNetworkClass.B;
				classLabel.Text = NetworkClassHelper.FormatNetworkClass(currentClass) + ":";
				detailLabel.Text = "";
				detailLabel.Enabled = false;
				addressLabel.Text = "";
				addressLabel.Enabled = false;
				ipSpecified = false;
			}
			else
			{
				//読み込んだ場合
				currentClass = eNetworkClass.B;
				classLabel.Text = NetworkClassHelper.FormatNetworkClass(currentClass) + ":";
				detailLabel.Text = "(" + RegistryConfig.AddressMode.ToString() + ")" + ":";
				detailLabel.Enabled = false;
				addressLabel.Text = "(" + RegistryConfig.AddressMode.ToString() + ")" + ":";
				addressLabel.Enabled = false;
				ipSpecified = false;
			}

			#region 変更があった時の共通処理
			//クラスから選択できる最小のクラスを決める
			eNetworkClass minimumClass;
			// Only B or C can be widened, to the enum member one below, so an A address never gets
			// a minimum under A.
			if (largerNetworkCheck.Checked && (currentClass == eNetworkClass.B || currentClass == eNetworkClass.C))
			{
				minimumClass = currentClass - 1;
			}
			else
			{
				minimumClass = currentClass;
			}

			// The input's range is in prefix lengths, from minimumClass up to D.
			networkClassInput.Minimum = NetworkClassHelper.GetPrefixLength(minimumClass);
			networkClassInput.Maximum = NetworkClassHelper.GetPrefixLength(eNetworkClass.D);

			//保存されているクラスを範囲内に調整
			eNetworkClass storedClass = RegistryConfig.NetworkClass;
			eNetworkClass appliedClass;
			// The clamp compares the enum's integer values: anything under the minimum is raised
			// to it, values up to 4 are kept, and anything above 4 becomes D.
			if ((int)storedClass < (int)minimumClass)
			{
				appliedClass = minimumClass;
			}
			else if ((int)storedClass <= 4)
			{
				appliedClass = storedClass;
			}
			else
			{
				appliedClass = eNetworkClass.D;
			}

			// This overwrites the addressLabel text set in the branches above, so the label
			// follows appliedClass rather than currentClass.
			ShowAddress(appliedClass, RegistryConfig.IpAddress);
			SetClassValue(appliedClass);
			// Writing the clamped class back keeps the stored setting inside the range just given
			// to the input. Any exception in this method is swallowed by the empty catch, and the
			// steps after it are skipped.
			RegistryConfig.NetworkClass = appliedClass;
			#endregion
		}
		catch
		{
		}
	}

	/// <summary>
	/// ネットワークを設定
	/// </summary>
	private void OnNetworkClassChanged(object sender, EventArgs e)
	{
		// The cast below assumes that any non-null sender is a NumericUpDown.
		if (sender == null)
		{
			return;
		}

		eNetworkClass networkClass = NetworkClassHelper.GetClassFromPrefixLength((int)((NumericUpDown)sender).Value);
		if (!ipSpecified)
		{
			return;
		}

		ShowAddress(networkClass, RegistryConfig.IpAddress);
		// The message is built from BasePath, the class name and the address text that ShowAddress
		// has just updated.
		ShowText(BasePath + ScopeNames.DecodeText("", 16) + networkClass.ToString() + ScopeNames.DecodeText("", 16) + addressLabel.Text);
	}

	/// <summary>
	/// 画面の状態を初期化する
	/// </summary>
	private void InitializeState()
	{
		// UpdateNetworkControls runs last, after the connection type and selection have been
		// applied.
		SelectConnectionType();
		ApplySelection();
		UpdateNetworkControls();
	}

	/// <summary>
	/// 選択内容をメッセージで表示する
	/// </summary>
	private void ShowReport3()
	{
		try
		{
			StringBuilder report = new StringBuilder();

			// When no LM version is selected, the conditions of all three sections are true and
			// every section is added.
			if (!IsAnyLmVersionSelected() || IsLm130OrOlderSelected())
			{
				report.AppendLine(ScopeNames.DecodeText("", 19));
				report.AppendLine("");
				report.AppendLine(ScopeNames.DecodeText("", 19));
				report.AppendLine("");
				report.AppendLine(ScopeNames.DecodeText("", 19));
				report.AppendLine("");
			}

			if (!IsAnyLmVersionSelected() || IsLm130OrNewerSelected())
			{
				report.AppendLine(ScopeNames.DecodeText("", 19));
				report.AppendLine("");
				report.AppendLine(ScopeNames.DecodeText("", 19));
				report.AppendLine("");
			}

			if (!IsAnyLmVersionSelected() || IsLm142Selected())
			{
				report.AppendLine(ScopeNames.DecodeText("", 19));
				report.AppendLine("");
				report.AppendLine(ScopeNames.DecodeText("", 19));
				report.AppendLine("");
			}

			report.AppendLine(ScopeNames.DecodeText("", 19));
			report.AppendLine(ScopeNames.DecodeText("", 19));
			MessageBox.Show(report.ToString(), ScopeNames.DecodeText("", 19), MessageBoxButtons.OK);
		}
		catch (Exception ex)
		{
			// Any failure while building the report is passed to ShowError with a null first
			// argument.
			ShowError(null, ex.Message);
		}
	}
	#endregion

	#region 関数
	/// <summary>
	/// 入力されているクラスを取得する
	/// </summary>
	/// <returns>クラス</returns>
	private eNetworkClass ParseNetworkClass()
	{
		// This parses the input's Text, not its Value.
		return NetworkClassHelper.ParseNetworkClass(networkClassInput.Text);
	}

	/// <summary>
	/// ネットワーククラスの数値を設定する
	/// </summary>
	/// <param name="selectClass">設定するクラス</param>
	private void SetClassValue(eNetworkClass selectClass)
	{
		networkClassInput.Value = NetworkClassHelper.GetPrefixLength(selectClass);
	}

	/// <summary>
	/// ネットワークアドレスを表示する
	/// </summary>
	private void ShowAddress(eNetworkClass networkClass, IPAddress address)
	{
		addressLabel.Text = FormatAddress(networkClass, address);
	}

	/// <summary>
	/// クラスに応じたネットワークアドレスの文字列を作成する
	/// </summary>
	private string FormatAddress(eNetworkClass networkClass, IPAddress address)
	{
		string result = null;
		byte[] octets = new byte[4];
		// address must not be null. Fewer than four bytes leave the rest of octets at zero, and
		// for longer addresses only the first four bytes are used.
		byte[] addressBytes = address.GetAddressBytes();

		if (addressBytes != null)
		{
			for (int index = 0; index < addressBytes.Length && index < 4; index++)
			{
				octets[index] = addressBytes[index];
			}
		}

		switch (networkClass)
		{
			case eNetworkClass.A:
				result = octets[0].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17);
				break;
			case eNetworkClass.B:
				result = octets[0].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17)
					+ octets[1].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17);
				break;
			case eNetworkClass.C:
				result = octets[0].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17)
					+ octets[1].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17)
					+ octets[2].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17);
				break;
			default:
				result = octets[0].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17)
					+ octets[1].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17)
					+ octets[2].ToString(ScopeNames.DecodeText("", 17)) + ScopeNames.DecodeText("", 17)
					+ octets[3].ToString(ScopeNames.DecodeText("", 17));
				break;
		}

		return result;
	}

	/// <summary>
	/// ラジオボタンの表示を設定する
	/// </summary>
	private void InitializeRadioLabels()
	{
		// All three radio buttons take their text from the same call. Tool tips and the listen
		// mode are loaded after that.
		LocalhostRadio.Text = ScopeNames.DecodeText("", 13);
		ExpandedRadio.Text = ScopeNames.DecodeText("", 13);
		AllRadio.Text = ScopeNames.DecodeText("", 13);
		SetupToolTips();
		LoadListenMode();
	}
	#endregion
}
