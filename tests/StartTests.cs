/*
 * Checks the host's exit codes and printed parameters. A wrong command, an unknown task, a
 * participant not checkable in the task and an unknown class each give exit code 2. The params
 * command prints the stored formula values, including values taken from another formula's
 * defaults.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void HostRefusesAWrongCommandTaskOrParticipant()
        {
            string fsdb = Sample.Copy();
            // One writer serves all four runs, since only the exit codes are checked.
            StringWriter o = new StringWriter();
            Assert.Equal(2, FsHost.Program.Run(new[] { fsdb, "WelviTro.FsSf_GAP2016.Sf", "fly" }, o));
            Assert.Equal(2, FsHost.Program.Run(new[] { fsdb, "WelviTro.FsSf_GAP2016.Sf", "score", "9" }, o));
            Assert.Equal(2, FsHost.Program.Run(new[] { fsdb, "WelviTro.FsSf_GAP2016.Sf", "check", "1", "6" }, o));
            Assert.Equal(2, FsHost.Program.Run(new[] { fsdb, "No.Such.Class", "params" }, o));
        }

        [Fact]
        public void HostPrintsTheStoredParameters()
        {
            // Sample.Host throws unless the exit code is 0, so the output is only checked after a
            // successful run.
            string output = Sample.Host(Sample.Copy("hg.fsdb"), "WelviTro.FsSf_GAP2016.Sf", "params");
            Assert.Contains("nom_dist=20", output);
            Assert.Contains("turnpoint_radius_tolerance=0.005", output); // GAP2018's default under GAP2016
            Assert.Contains("number_of_decimals_task_results=0", output); // GAP2020's
        }
    }
}
