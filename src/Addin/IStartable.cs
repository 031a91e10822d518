/*
 * Run-state contract with settable stopped, started and paused flags. Separate Can flags cover
 * stopping, and starting together with pausing.
 */
namespace UlsGump.Addin
{
	public interface IStartable
	{
		bool CanStop { get;}
		bool CanStartAndPause { get;}

		bool IsStopped {
			get;
			set;
		}

		bool IsStarted {
			get;
			set;
		}

		bool IsPaused {
			get;
			set;
		}
	}
}
