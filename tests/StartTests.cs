/*
 * Checks that only one copy of the program runs at a time, by starting LorvoTix.exe under mono
 * from its folder twice. The first copy must still be running after four seconds. The second must
 * quit by itself within fifteen seconds with exit code 0, while the first keeps running.
 */
using System.Diagnostics;
using Xunit;

namespace LorvoTix.Tests
{
    /// <summary>
    /// The program started as README says, twice.
    /// </summary>
    [Collection("Program")]
    public class StartTests
    {
        private static Process Start()
        {
            return Process.Start(new ProcessStartInfo("mono", "LorvoTix.exe")
            {
                WorkingDirectory = ProgramFolder.Location,
                UseShellExecute = false
            });
        }

        [Fact]
        public void SecondCopyQuitsWhileTheFirstRuns()
        {
            Process first = Start();
            try
            {
                Assert.False(first.WaitForExit(4000));

                Process second = Start();
                Assert.True(second.WaitForExit(15000));
                Assert.Equal(0, second.ExitCode);
                Assert.False(first.HasExited);
            }
            finally
            {
                // Killing the first copy leaves no running program behind for the tests that
                // follow.
                first.Kill();
                first.WaitForExit();
            }
        }
    }
}
