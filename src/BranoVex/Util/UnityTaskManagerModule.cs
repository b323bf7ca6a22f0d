/*
 * Binds the supplied UnityTaskManager instance as a singleton, so injections of that type receive
 * this one object.
 */
using CmnTools.Suice;

namespace BranoVex.Util
{
	public class UnityTaskManagerModule : AbstractModule
	{
		private readonly UnityTaskManager taskManager;

		public UnityTaskManagerModule (UnityTaskManager taskManager)
		{
			this.taskManager = taskManager;
		}

		public override void Configure ()
		{
			Bind<UnityTaskManager>().ToInstance(taskManager).In(Scope.SINGLETON);
		}
	}
}
