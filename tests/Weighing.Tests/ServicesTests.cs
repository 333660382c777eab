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
    
        [Fact]
        public void RunCmdRunsTheCommandInTheShellAndLogWritesUnderTheProgramFolder()
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "runcmd-" + Guid.NewGuid().ToString("N"));
            ExecuteHelper.RunCmd("echo ok > " + file);
            Assert.Equal("ok", System.IO.File.ReadAllText(file).Trim());
            System.IO.File.Delete(file);

            var dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log");
            System.IO.Directory.CreateDirectory(dir);
            LogHelper.Write("services-test", "line");
            Assert.EndsWith("line", System.IO.File.ReadAllText(System.IO.Path.Combine(dir, "services-test.txt")).Trim());
        }
    
        [Fact]
        public void ScriptHelperRunsTheFileAndEvaluatesAFormulaWithPluginFunctions()
        {
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "formula-" + Guid.NewGuid().ToString("N") + ".js");
            System.IO.File.WriteAllText(file, "function amount(net, price) { return net * price; }");
            var result = new SydaDor.ScriptEngine.ScriptHelper().Execute("amount(12.5, 4) + '|' + DemoScript.SayHello('x')", file);
            System.IO.File.Delete(file);
            Assert.Equal("50|hello:x", result);
        }
    }
}
