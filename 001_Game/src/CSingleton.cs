/// <summary>
/// Lazy instance for plain model classes: Instance builds the one T on first read and keeps it.
/// </summary>
public class CSingleton<T> where T : class, new()
{
    private static T sInstance;

    public static T Instance
    {
        get
        {
            if (sInstance == null)
                sInstance = new T();
            return sInstance;
        }
    }
}
