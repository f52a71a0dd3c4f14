namespace Pelvivio.Utils
{
	/// <summary>
	/// The one instance of T, made on first use.
	/// </summary>
	public static class Singleton<T> where T : new()
	{
		static T ms_Instance;

		public static T Instance
		{
			get
			{
				if( ms_Instance == null )
					ms_Instance = new T();
				return ms_Instance;
			}
		}
	}
}
