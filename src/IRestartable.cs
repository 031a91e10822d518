/*
 * Single-method contract for objects that can be restarted through Restart.
 */
namespace UlsGump
{
	interface IRestartable
	{
		void Restart();
	}
}
