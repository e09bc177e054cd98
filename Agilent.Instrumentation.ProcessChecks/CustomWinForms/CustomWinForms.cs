// LoginForm.cs imports ProcessChecks.CustomWinForms; the custom window types it once held (MessageForm,
// ProgressMessage, HelpForm) are declared in Agilent.Instrumentation.ProcessChecks, where Program.cs and
// ShowReport.cs look for them, so the namespace is declared empty.
namespace ProcessChecks.CustomWinForms
{
}
