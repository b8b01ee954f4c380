// Enumerations the checks share; members as the code uses them.

/// <summary>Processor architecture of an installed runtime or tool (0: not known).</summary>
public enum PlatformTarget
{
	X86 = 1,
	Amd64,
	Any
}

public enum KeyBinding
{
	Value1,
	Value2,
	Value3,
	Value4,
	Value5,
	Value6,
	Value7,
	Value8,
	Value9,
	Value10,
	Value11,
	Value12,
	Value13,
	Value14,
	Value15,
	Value16,
	Value17,
	Value18,
	Value19,
	Value20,
	Value21,
	Value22,
	Value23,
	Value24,
	Value25,
	Value26,
	Value27,
	Value28
}

/// <summary>Result of a network or folder probe (Value0: not tested).</summary>
public enum DirectoryState
{
	Value0,
	Failed,
	NoNetwork,
	Success,
	Unavailable,
	a,
	a8,
	ah,
	ai,
	ay,
	b2,
	b5,
	bd,
	bs,
	bx,
	by,
	bz,
	cc,
	cg,
	ch,
	cl,
	cmNoComms,
	cmNoErr,
	cq,
	ds,
	dt,
	du,
	el,
	fc,
	fo,
	gg,
	gv
}

/// <summary>Product editions and package kinds reported for Visual Studio and Intel tools.</summary>
public enum TokenKind
{
	Value0,
	Value1,
	Value2,
	Value3,
	Value4,
	Value5,
	Value6,
	Value7,
	Value8,
	Value9,
	Value10,
	Value11,
	Value12,
	Value13,
	Value14,
	Value15,
	Value16,
	Value17,
	Value18,
	Value19,
	Value20,
	Value21,
	Value22,
	Value23,
	Value24,
	Value25,
	Value26,
	Value27,
	Value28,
	Value29,
	Community,
	Embedded,
	Enterprise,
	Express,
	Preview,
	Professional,
	Standard,
	Trial,
	ValueA,
	ValueB,
	ValueC,
	ValueD,
	ValueE,
	ValueF,
	ValueG,
	ValueH,
	ValueI,
	ValueJ,
	ValueK,
	ValueL,
	ValueM,
	ValueN,
	ValueO,
	ValueP,
	ValueQ,
	ValueR,
	ValueS,
	ValueT,
	ValueU,
	ValueV
}

/// <summary>Operating system families and their variants.</summary>
public enum NotificationType
{
	Value0,
	Value1,
	Value2,
	Value3,
	Value4,
	Value5,
	Value6,
	Value7,
	Value8,
	// The same eight runtime kinds under the names RuntimeLocator.CreateLocator and its setups use
	// (paired in the order CreateLocator's switch lists them).
	Wasm = Value1,
	Android = Value2,
	Linux = Value3,
	Tizen = Value4,
	Ios = Value5,
	Solaris = Value6,
	FreeBsd = Value7,
	MacOs = Value8
}

public enum ExportTarget
{
	Value0,
	Basic2,
	Core,
	Domain,
	Essential,
	Full,
	General,
	Hosted,
	Isolated
}

public enum FileFormat
{
	Value0,
	Value1,
	Value2,
	Value3,
	Value4,
	Value5,
	Value6,
	Value7,
	Value8,
	Value9,
	Value10,
	Value11,
	Value12
}

public enum ColorPalette
{
	Value0,
	Value1,
	Value2,
	Value3,
	Value4,
	Value5,
	Value6,
	Value7,
	Value9,
	Value11,
	Value12,
	Value13,
	Value14,
	Value15,
	Value16,
	Value17,
	Value18,
	Value19,
	Value20,
	Value21,
	Value22,
	Value23,
	Value24,
	Value25,
	Value26,
	Value27,
	Value28,
	Value29,
	Value30,
	Value31,
	Value32,
	AutoSave,
	Balance,
	Bass,
	Blend,
	Border,
	Brightness,
	Contrast,
	Crop,
	Fill,
	Filter,
	Glow,
	Grid,
	Guides,
	Indent,
	Margin,
	Mask,
	Mute,
	Opacity,
	Outline,
	Padding,
	Preview,
	Rotation,
	Ruler,
	Shadow,
	Sharpness,
	Snap,
	Spacing,
	Stroke,
	Treble,
	Trim2,
	Volume,
	Wrap,
	Zoom
}

public enum ImageQuality
{
	Primary,
	Secondary
}

public enum DisplayMode
{
	Value0,
	Value1
}

public enum ConnectionMode
{
	Basic,
	Full,
	Http,
	None,
	Tcp
}

public enum RetryPolicy
{
	Value0,
	Value1,
	Value2,
	Global,
	Local2,
	Shared
}

public enum ZoomLevel
{
	Value0,
	Value1,
	Value2,
	Value3
}

public enum ToggleState
{
	Value0,
	Value1
}

public enum ResultKind
{
	Value0
}

public enum ExecutionStage
{
	Value0,
	Value1,
	Value2,
	Value3
}

public enum BuildPhase
{
	Value1,
	Value2,
	Value3,
	Value4
}

/// <summary>How a settings value is protected.</summary>
public enum CipherAlgorithm
{
	Symmetric = 1,
	DpapiUser,
	DpapiMachine,
	Certificate,
	b,
	c
}

/// <summary>Whether a whole document or single elements are encrypted.</summary>
public enum CipherMode
{
	Whole = 1,
	Element
}
