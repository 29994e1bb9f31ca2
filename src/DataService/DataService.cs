/*
 * A store of models in one SQLite file under persistentDataPath, with every registered model
 * cached in memory: Get, GetOne and GetAll return the cached objects themselves. Reads and writes
 * of the file run one after the other off the main thread; their callbacks come back on the main
 * thread, where the cache is updated and listeners of the written ids are notified.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using DataService.Internal;
using UnityEngine;

public enum DataCacheType
{
    All,
}

public class DataBatch
{
    readonly List<Model> models = new List<Model>();
    /// <summary>
    /// execute is the service's Write, so a batch goes through the same job queue as Put.
    /// </summary>
    readonly Action<List<Model>, Action> execute;

    public DataBatch(Action<List<Model>, Action> execute)
    {
        this.execute = execute;
    }

    public void Put(Model model)
    {
        models.Add(model);
    }

    /// <summary>
    /// Writes every put model in one transaction: all of them or, on an error, none.
    /// </summary>
    public void Execute(Action onSuccess)
    {
        // A copy is passed, so models put after Execute are not part of this write.
        execute(models.ToList(), onSuccess);
    }
}

public class DataService<T> : Service<T> where T : DataService<T>, new()
{
    /// <summary>
    /// Type names mapped to types; each registered type gets a table and is loaded into the cache
    /// by Init.
    /// </summary>
    readonly Dictionary<string, Type> models = new Dictionary<string, Type>();
    /// <summary>
    /// Each job runs off the main thread and returns the callback to run back on the main thread.
    /// </summary>
    readonly ThreadSafeQueue<Func<Action>> jobs = new ThreadSafeQueue<Func<Action>>();
    readonly object locker = new object();
    readonly Common.IEventNotifier notifier = new EventNotifier();
    /// <summary>
    /// Init replaces this whole in its main-thread callback; until then reads see the earlier
    /// cache, which is empty at first.
    /// </summary>
    Dictionary<Type, Dictionary<string, Model>> cache = new Dictionary<Type, Dictionary<string, Model>>();
    IDataConnection connection;

    public void RegistModel<M>(DataCacheType cacheType) where M : Model
    {
        models[typeof(M).Name] = typeof(M);
    }

    public void Init(string name, Action onDone)
    {
        var path = Path.Combine(Application.persistentDataPath, name);
        // The types are taken now, so models registered after this call are not loaded by this
        // Init.
        var types = models.Values.ToList();
        Run(() =>
        {
            if (connection != null)
            {
                connection.Close();
            }
            connection = new SqliteDataConnection();
            connection.Init(path);
            connection.Open();
            var loaded = new Dictionary<Type, Dictionary<string, Model>>();
            foreach (var type in types)
            {
                connection.CreateTableIfNotExist(type.Name);
                loaded[type] = connection.GetAll(type.Name).ToDictionary(row => row.Key, row => Model.FromJson(type, row.Value));
            }
            ThreadLog.Log("Init " + path);
            return () =>
            {
                cache = loaded;
                onDone();
            };
        });
    }

    void Run(Func<Action> job)
    {
        jobs.Enqueue(job);
        // Whichever thread takes the lock first dequeues the oldest job, so jobs run one at a time
        // in the order Run was called, even if the threads start out of order.
        ThreadHelper.Run(() =>
        {
            lock (locker)
            {
                // If a job throws, RunOnMainThread is not reached, so no callback runs and
                // onSuccess is not called.
                ThreadHelper.RunOnMainThread(jobs.Dequeue()());
            }
        });
    }

    void Transaction(Action work)
    {
        connection.BeginTransaction();
        try
        {
            work();
            connection.EndTransaction();
        }
        catch
        {
            // Closing drops the open transaction, so nothing of it is written.
            connection.Close();
            // Reopening leaves a working connection for the next job before the error is rethrown.
            connection.Open();
            throw;
        }
    }

    Dictionary<string, Model> Table(Type type)
    {
        Dictionary<string, Model> table;
        if (!cache.TryGetValue(type, out table))
        {
            // A type with no rows yet gets an empty table, so Get returns null and GetAll an empty
            // list instead of failing.
            table = cache[type] = new Dictionary<string, Model>();
        }
        return table;
    }

    public M Get<M>(string id) where M : Model
    {
        Model model;
        return Table(typeof(M)).TryGetValue(id, out model) ? (M)model : null;
    }

    public M GetOne<M>() where M : Model
    {
        // Dictionary order is not defined, so with several rows this is just one of them.
        return Table(typeof(M)).Values.Cast<M>().FirstOrDefault();
    }

    public List<M> GetAll<M>() where M : Model
    {
        return Table(typeof(M)).Values.Cast<M>().ToList();
    }

    public DataBatch NewDataBatch()
    {
        return new DataBatch(Write);
    }

    public void Put(Model model, Action onSuccess = null)
    {
        Write(new List<Model> { model }, onSuccess);
    }

    public void PutList<M>(List<M> list, Action onSuccess) where M : Model
    {
        Write(list.Cast<Model>().ToList(), onSuccess);
    }

    void Write(List<Model> list, Action onSuccess)
    {
        // Rows are serialized on the calling thread, so the stored JSON is the model as it was at
        // this call, while the cache later gets the object itself.
        var rows = list.Select(model => model.ToJson()).ToList();
        Run(() =>
        {
            Transaction(() =>
            {
                for (int i = 0; i < list.Count; i++)
                {
                    var table = list[i].GetType().Name;
                    if (connection.IsExist(table, list[i].Id))
                    {
                        connection.Update(table, list[i].Id, rows[i]);
                    }
                    else
                    {
                        connection.Insert(table, list[i].Id, rows[i]);
                    }
                }
            });
            return () =>
            {
                foreach (var model in list)
                {
                    Table(model.GetType())[model.Id] = model;
                    // Listeners are keyed by type name and id, for example "MasterCar:car1" for a
                    // MasterCar whose Id is car1.
                    notifier.Notify(model.GetType().Name + ":" + model.Id, model);
                }
                if (onSuccess != null)
                {
                    onSuccess();
                }
            };
        });
    }

    public void DeleteList<M>(List<string> ids, Action onSuccess) where M : Model
    {
        Run(() =>
        {
            Transaction(() => ids.ForEach(id => connection.Delete(typeof(M).Name, id)));
            return () =>
            {
                // The cache entries go only once the delete has been committed.
                ids.ForEach(id => Table(typeof(M)).Remove(id));
                onSuccess();
            };
        });
    }

    /// <summary>
    /// Calls onChange with the model of that id now, if there is one, and after each write of
    /// it, until owner is destroyed.
    /// </summary>
    public void OnDataChange<M>(string id, Action<M> onChange, MonoBehaviour owner = null) where M : Model
    {
        var listener = notifier.Listen(typeof(M).Name + ":" + id, onChange);
        if (owner != null)
        {
            // Without an owner the listener is never removed.
            owner.QueueOnDestroy(() => notifier.Remove(listener));
        }
        var current = Get<M>(id);
        if (current != null)
        {
            // onChange is called at once only if the cache already holds the model; before Init's
            // callback it holds none.
            onChange(current);
        }
    }

    public void CloseConnection()
    {
        Run(() =>
        {
            if (connection != null)
            {
                connection.Close();
            }
            connection = null;
            return null;
        });
    }
}
