/*
 * A mutable message and percentage pair; InstallationDriver reuses one instance and updates it for
 * each later progress event.
 */
namespace Proxy.Mono.Mac.InstallerLogic
{
    public class ProgressStatus
	{
        public ProgressStatus(string Message, float PercentDone)
        {
            this.Message = Message;
            this.PercentDone = PercentDone;
        }

        public string Message {get; set;}
        public float PercentDone {get; set;}
	}
}
