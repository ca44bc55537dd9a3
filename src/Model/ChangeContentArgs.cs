/*
 * Pairs a step to move to with a free-text reason for that change.
 */
namespace DownloadTool.Model
{
    public class ChangeContentArgs
    {
        public StepEnum Step { get; set; }
        public string Reason { get; set; }

        public ChangeContentArgs(StepEnum step, string reason)
        {
            Step = step;
            Reason = reason;
        }
    }
}
