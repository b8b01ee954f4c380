public partial class DiagnosticReporter : ReportBase, IPipeline
{
}
