using System;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;
using Quartz;
using Quartz.Impl;
using SydaDor.Scheduler;
using Xunit;

namespace Weighing.Tests
{
    public class ServicesTests
    {
        public class CountingTask : ITask
        {
            public static readonly SemaphoreSlim Ran = new SemaphoreSlim(0);

            public Task Execute(IJobExecutionContext context)
            {
                Ran.Release();
                return Task.CompletedTask;
            }

            public void OpenForm()
            {
            }

            public string GetPluginName() => "counting";
        }

        [Fact]
        public async Task SchedulerRunsAnITaskJob()
        {
            var props = new NameValueCollection { ["quartz.scheduler.instanceName"] = "ServicesTests" };
            var scheduler = await new StdSchedulerFactory(props).GetScheduler();
            try
            {
                var task = new CountingTask();
                var job = JobBuilder.Create<CountingTask>().WithIdentity(task.GetPluginName()).Build();
                var trigger = TriggerBuilder.Create().StartNow().WithSimpleSchedule(x => x.WithIntervalInSeconds(1).WithRepeatCount(1)).Build();
                await scheduler.ScheduleJob(job, trigger);
                await scheduler.Start();
                Assert.True(await CountingTask.Ran.WaitAsync(TimeSpan.FromSeconds(10)));
                Assert.True(await CountingTask.Ran.WaitAsync(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                await scheduler.Shutdown(true);
            }
        }
    }
}
