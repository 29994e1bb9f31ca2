/*
 * Lazily created singleton of a plain class: the first Instance read creates it with new T().
 */
public class Service<T> where T : new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
