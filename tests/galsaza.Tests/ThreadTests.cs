/*
 * Tests thread groups. Threads added to a Ckdu_thread_env or Ckdu_thread_entity run until destroy
 * or Dispose, and the group is visible only from threads in it. Locks are held per index by one
 * thread. OnOtherThread runs a call on a fresh thread and waits for its result. GroupWorkers
 * counts live worker threads by reading task names under /proc, so these tests depend on Linux.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using galsaza;
using Xunit;

public class ThreadTests
{
    static T OnOtherThread<T>(Func<T> f)
    {
        T result = default(T);
        var thread = new Thread(() => result = f());
        thread.Start();
        thread.Join();
        return result;
    }

    static int GroupWorkers()
    {
        // A thread that ends while the list is read leaves its folder missing.
        return Directory.GetDirectories("/proc/self/task").Count(t =>
        {
            try { return File.ReadAllText(t + "/comm").StartsWith("thread group"); }
            catch (IOException) { return false; }
        });
    }

    [Fact]
    public void GroupRunsAddedThreadsUntilDestroyed()
    {
        using var env = new Ckdu_thread_env();
        env.create();
        Assert.True(env.add_thread());
        Assert.True(env.add_thread());
        // Two added threads plus the calling thread make 3.
        Assert.Equal(3, env.get_num_threads());
        Assert.Equal(3, env.get_current_thread_entity().get_num_threads());
        Assert.NotNull(env.get_current_thread_env());
        // A thread outside the group has no current entity.
        Assert.Null(OnOtherThread(() => env.get_current_thread_entity()));
        Assert.True(env.destroy());
        Assert.Equal(0, env.get_num_threads());

        var undestroyed = new Ckdu_thread_entity();
        undestroyed.create();
        Assert.True(undestroyed.add_thread());
        // Without destroy, the worker keeps running until Dispose ends it. SpinUntil waits up to
        // 5000 ms because workers start and stop asynchronously.
        Assert.True(SpinWait.SpinUntil(() => GroupWorkers() == 1, 5000));
        undestroyed.Dispose();
        Assert.True(SpinWait.SpinUntil(() => GroupWorkers() == 0, 5000));
    }

    [Fact]
    public void LockHeldByOneThreadIsNotTakenByAnother()
    {
        using var group = new Ckdu_thread_entity();
        group.create();
        // This thread holds lock 1, so another thread's try_lock(1) fails while lock 2 is still
        // free.
        group.acquire_lock(1);
        Assert.False(OnOtherThread(() => group.try_lock(1)));
        Assert.True(OnOtherThread(() => group.try_lock(2)));
        Assert.True(group.destroy());
    }
}
