/*
 * Holds the --config path and --overwrite string read from the command line.
 */
namespace BelsaVik
{
	public class SupervisorCmdArgs
	{
		public string ConfigPath { get; set; }
		public string OverwriteConfigItems { get; set; }
	}
}
