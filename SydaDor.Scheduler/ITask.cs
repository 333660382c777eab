/*
 * Extends the Quartz job contract with a form-opening action and a plugin-name getter.
 */
using Quartz;

namespace SydaDor.Scheduler
{
    public interface ITask : IJob
    {
        void OpenForm();
        string GetPluginName();
    }
}
