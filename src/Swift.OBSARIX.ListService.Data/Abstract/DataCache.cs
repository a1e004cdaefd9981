using System;
using System.IO;
using System.Data.SqlClient;
using System.Collections;
using System.Configuration;
using System.Runtime.Serialization.Formatters.Binary;

namespace Swift.OBSARIX.ListService.Data.Abstract
{
    /// <summary>
    /// Process-wide cache of serialized objects keyed by string. Each entry is stored as a byte
    /// array (memory mode) or as the path of a .dat file under the cache directory (disc mode).
    /// Three collections describe the entries and must always hold the same key set. They are
    /// changed only while oSyncRoot is held.
    /// </summary>
    public sealed class DataCache : IDisposable
    {
        // initizialize datacache
        private static DataCache GetDataCache()
        {
            // The single instance is built by the static field initializer, so every static
            // wrapper below shares one cache and one lock.
            return oDataCache;
        }

        /// <summary>
        /// Reads every setting from appSettings. A missing or non-numeric value falls back to a
        /// default, so construction never fails on configuration.
        /// </summary>
        private DataCache()
        { // constructor

            // core data sets
            oHashtable = new Hashtable();
            // Holds the expiry time for each key. Every add and every clear touches this table,
            // oHashtable and oHashKeys together.
            oExpirationTable = new Hashtable();
            // Keys in recency order, with index 0 the most recently added or read. Cleanup trims
            // from the tail.
            oHashKeys = new ArrayList();

            // retrieves cache directory
            sCacheRoot = ConfigurationManager.AppSettings["cache:directory"];
            // Only a missing setting is replaced. A value that is present is used as given and is
            // joined to the file name with a backslash.
            if (sCacheRoot == null)
            {
                sCacheRoot = "c:\\temp";
            }
            // int expiration hours
            try
            {
                // int.Parse throws on a missing key as well as on bad text, and both cases land in
                // the catch. With none of the three expire keys set, entries live 0h 0m 30s.
                iExpirationHour = int.Parse(ConfigurationManager.AppSettings["cache:expire:hours"]);
            }
            catch (Exception)
            {
                iExpirationHour = 0;
            }
            // int expiration minutes
            try
            {
                iExpirationMinute = int.Parse(ConfigurationManager.AppSettings["cache:expire:minutes"]);
            }
            catch (Exception)
            {
                iExpirationMinute = 0;
            }
            // int expiration seconds
            try
            {
                iExpirationSecond = int.Parse(ConfigurationManager.AppSettings["cache:expire:seconds"]);
            }
            catch (Exception)
            {
                // This is the only non-zero expiry default, so an unset configuration still
                // expires entries after 30 seconds.
                iExpirationSecond = 30;
            }
            // time span expiration
            oExpireTime = new TimeSpan(iExpirationHour, iExpirationMinute, iExpirationSecond);

            // int min cache size
            try
            {
                // The defaults are min 100 and max 200. Once the key list passes 200 entries,
                // cleanup trims it back to about 100.
                iMinCacheSize = int.Parse(ConfigurationManager.AppSettings["cache:size:minimum"]);
            }
            catch (Exception)
            {
                iMinCacheSize = 100;
            }
            // int max cache size
            try
            {
                iMaxCacheSize = int.Parse(ConfigurationManager.AppSettings["cache:size:maximum"]);
            }
            catch (Exception)
            {
                iMaxCacheSize = 200;
            }
            // cache data location
            String sCacheMode = ConfigurationManager.AppSettings["cache:mode"];
            // Only "disc", in any letter case, selects file storage. A null, blank, "memory" or
            // any other value selects memory.
            if (sCacheMode == null || sCacheMode.Trim().Length == 0)
            {
                iCacheMode = CACHE_MODE_MEMORY;
            }
            else
            {
                if (sCacheMode.ToLower().Equals("memory"))
                {
                    iCacheMode = CACHE_MODE_MEMORY;
                }
                else
                {
                    if (sCacheMode.ToLower().Equals("disc"))
                    {
                        iCacheMode = CACHE_MODE_DISC;
                    }
                    else
                    {
                        iCacheMode = CACHE_MODE_MEMORY;
                    }
                }
            }
        }

        /// <summary>
        /// These must stay declared above oDataCache. Static initializers run in textual order, and
        /// the constructor compares against these values. If they were moved below, both would
        /// still read 0 during construction and every mode would resolve to disc.
        /// </summary>
        private static readonly int CACHE_MODE_DISC = 0;
        private static readonly int CACHE_MODE_MEMORY = 1;

        // singlelton
        private static volatile DataCache oDataCache = new DataCache();
        // exclusive lock
        private object oSyncRoot = new Object();

        /// <summary>
        /// Maps key to stored form: byte[] in memory mode, file path string in disc mode.
        /// </summary>
        private Hashtable oHashtable;
        /// <summary>
        /// Maps key to an absolute local DateTime, set once at insert and never extended by reads.
        /// </summary>
        private Hashtable oExpirationTable;
        private ArrayList oHashKeys;

        private String sCacheRoot;
        private int iMinCacheSize;
        private int iMaxCacheSize;
        private int iExpirationHour;
        private int iExpirationMinute;
        private int iExpirationSecond;
        private TimeSpan oExpireTime;
        private int iCacheMode;

        /// <summary>
        /// The DataCache object GetDataObjectCacheKeys method is used to retrieve a array of keys that are used to
        /// quickly index and retrieve the cache object that stores the serialized output. The method is thread
        /// safe and conducts a sysncronized block and returns it's results as a array object.
        /// </summary>
        /// <returns>Return a array <see cref="System.String"/> of all the cache object keys. If there are no entries in
        /// the datacache a empty array is returned.</returns>
        public String[] IGetDataObjectCacheKeys()
        {
            String[] oKeys;
            lock (oSyncRoot)
            {
                // The copy is taken under the lock, so the caller gets a snapshot that later adds
                // or clears do not change. An empty cache yields a zero-length array.
                oKeys = oHashKeys.ToArray(typeof(String)) as String[];
            }
            return oKeys;
        }

        /// <summary>
        /// The DataCache object SerializeDataObject method is used to serialize a .NET cli object. The sealed class
        /// will serialize the objects depending on it's attribute. Storing and sending the method to a specific
        /// storage location. The DataCache object can store serialized objects either differenty in memory or on
        /// disc. The class properties will dictaterewhich caching method should used.
        /// </summary>
        /// <param name="oDataObject">Pass a <see cref="System.Object"/> to be serialized.</param>
        /// <returns>
        ///     If caching mode is stored on disc a reference to a local serialize .NET object file is return.<br></br>
        ///     If caching mode is stored in memory a byte memory buffer is return.<br></br>
        ///     Finally if no caching method is specified the return value will be a null reference. 
        /// </returns>
        public Object ISerializeDataObject(Object oDataObject)
        {
            Object oReturn;
            if (iCacheMode == CACHE_MODE_DISC)
            {
                oReturn = ISerializeDiscDataObject(oDataObject);
            }
            else
            {
                if (iCacheMode == CACHE_MODE_MEMORY)
                {
                    oReturn = ISerializeMemoryDataObject(oDataObject);
                }
                else
                {
                    oReturn = null;
                }
            }
            return oReturn;
        }


        /// <summary>
        /// The DataCache object SerializeDiscDataObject method is used to serialize a .NET cli object into a temporary
        /// disc file. The method conducts 3 main tasks, serializes the object to disc using the BinaryFormatter. 
        /// </summary>
        /// <param name="oDataObject">Passes in a reference to a serializable object.</param>
        /// <returns>Returns the path loacted to where the disc object is serialized too.</returns>
        private String ISerializeDiscDataObject(Object oDataObject)
        {
            Stream oStream;
            FileInfo oFile;
            BinaryFormatter oBinaryFormatter;

            // A fresh GUID per call gives each object its own file. Concurrent adds therefore
            // never share a file, and the write needs no lock. The directory must already exist,
            // because FileMode.Create does not create folders.
            String sGuid = Guid.NewGuid().ToString();
            String sFileName = sCacheRoot + "\\" + sGuid + ".dat";

            oFile = new FileInfo(sFileName);
            oStream = oFile.Open(FileMode.Create);
            try
            {
                oBinaryFormatter = new BinaryFormatter();
                oBinaryFormatter.Serialize(oStream, oDataObject);
            }
            catch (Exception)
            {
                // The handle is closed before the delete because Windows refuses to delete an open
                // file. The bare throw keeps the original stack trace.
                oStream.Close();
                oFile.Delete();
                throw;
            }
            oStream.Close();

            return sFileName;
        }

        /// <summary>
        /// The DataCache object SerializeMemoryDataObject method is used to serialize a .NET cli object into a byte
        /// memory buffer. The method conducts 4 main tasks, create a BinaryFormatter, creates a MemoryStream,
        /// serializes the object to the memory stream and finally returns a byte memory buffer.
        /// </summary>
        /// <param name="oDataObject">Passes in a reference to a serializable object.</param>
        /// <returns>Returns the a memory byte buffer that stores the serialzed object.</returns>
        private Byte[] ISerializeMemoryDataObject(Object oDataObject)
        {
            MemoryStream oMemoryStream = new MemoryStream();
            BinaryFormatter oBinaryFormatter = new BinaryFormatter();
            // BinaryFormatter walks the whole object graph. Every type reachable from oDataObject
            // must be serializable, or this throws and nothing is cached.
            oBinaryFormatter.Serialize(oMemoryStream, oDataObject);
            oMemoryStream.Close();
            return oMemoryStream.GetBuffer();
        }

        /// <summary>
        /// The DataCache object DeserializeDataObject method is used to unserialze a object cached either in memory or
        /// disc. The method conducts 1 of 2 main tasks, it will deserialzed a object cached in memory or on disc.
        /// </summary>
        /// <param name="oCacheObject">Passes in a object cached serialized in memory of on disc.</param>
        /// <returns>
        ///     Returns a memory reference to the unserialzed object if found, else a null reference upon exception.
        /// </returns>
        public Object IDeSerializeDataObject(Object oCacheObject)
        {
            Object oReturn;
            // The stored form must match the current mode. A string in memory mode, a byte[] in
            // disc mode, or any other object gives null rather than an exception, and callers
            // treat that as a miss.
            if (iCacheMode == CACHE_MODE_DISC && (oCacheObject is String))
            {
                oReturn = IDeSerializeDiscDataObject(oCacheObject as String);
            }
            else
            {
                if (iCacheMode == CACHE_MODE_MEMORY && (oCacheObject is Byte[]))
                {
                    oReturn = IDeSerializeMemoryDataObject(oCacheObject as Byte[]);
                }
                else
                {
                    oReturn = null;
                }
            }
            return oReturn;
        }


        /// <summary>
        /// The DataCache object DeSerializeDiscDataObject method is used to unserialize a .NET cli object from a 
        /// temporary disc file. The method conducts 3 main tasks, restores the object to memory using the 
        /// BinaryFormatter. 
        /// </summary>
        /// <param name="sFileName">Passes in the path of a serialized object file.</param>
        /// <returns>Returns the unserialized object, or a null reference upon failure.</returns>
        private Object IDeSerializeDiscDataObject(String sFileName)
        {
            Object oReturn;
            Stream oStream = null;
            FileInfo oFile;
            BinaryFormatter oBinaryFormatter;
            if (sFileName != null)
            {
                oFile = new FileInfo(sFileName);
                try
                {
                    // A missing file, a locked file or unreadable contents all end in the catch
                    // and return null. IGetCachedDataObject then evicts the entry.
                    oStream = oFile.Open(FileMode.Open);
                    oBinaryFormatter = new BinaryFormatter();
                    oReturn = oBinaryFormatter.Deserialize(oStream);
                }
                catch (Exception)
                {
                    oReturn = null;
                }
                finally
                {
                    // oStream is still null when Open itself threw, so there is nothing to close.
                    if (oStream != null)
                    {
                        oStream.Close();
                    }
                }
            }
            else
            {
                oReturn = null;
            }
            return oReturn;
        }

        /// <summary>
        /// The DataCache object DeSerializeMemoryDataObject method is used to unserialize a byte memory buffer into a
        /// object. The method conducts 3 main tasks, create a BinaryFormatter, creates a MemoryStream, seriazlize
        /// the memory buffer back into a object.
        /// </summary>
        /// <param name="oBuffer">Passes in a byte memory buffer serialized with the binary serializer.</param>
        /// <returns>Returns the a reference to the unserialzed object.</returns>
        private Object IDeSerializeMemoryDataObject(Byte[] oBuffer)
        {
            Object oReturn;
            MemoryStream oMemoryStream = null;
            BinaryFormatter oBinaryFormatter;
            if (oBuffer != null)
            {
                try
                {
                    oMemoryStream = new MemoryStream(oBuffer);
                    oBinaryFormatter = new BinaryFormatter();
                    oReturn = oBinaryFormatter.Deserialize(oMemoryStream);
                }
                catch (Exception)
                {
                    oReturn = null;
                }
                finally
                {
                    if (oMemoryStream != null)
                    {
                        oMemoryStream.Close();
                    }
                }
            }
            else
            {
                oReturn = null;
            }
            return oReturn;
        }

        /// <summary>
        /// The DataCache object IUnSerializeDataObject method is a internal method that delete cached objects from
        /// the file system if the caching mode is disc.
        /// </summary>
        /// <param name="sPath">The actual file name to delete.</param>
        public void IUnSerializeDataObject(String sPath)
        {
            FileInfo oFile;
            // Does nothing in memory mode. Callers can therefore pass any stored value, or null,
            // without checking the mode first.
            if (iCacheMode == CACHE_MODE_DISC)
            {
                if (sPath != null)
                {
                    oFile = new FileInfo(sPath);
                    if (oFile.Exists)
                    {
                        // Delete failures are swallowed so an eviction still completes when the
                        // file is locked or already gone.
                        try
                        {
                            oFile.Delete();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The DataCache object IClearCachedDataObject method is used to delete data object cached that are denoted
        /// with a key that starts with the specific key pattern.
        /// </summary>
        /// <param name="oType">The object type to start the scan pattern with.</param>
        public void IClearCachedDataObject(Type oType)
        {
            // Matching keys are collected under the lock and cleared after it is released.
            // Removing from oHashtable while enumerating its Keys would throw. Each clear takes
            // the lock again, so an entry added between the two phases survives.
            ArrayList oKeyArray = new ArrayList();
            String sKey;
            lock (oSyncRoot)
            {
                IEnumerator oEnumerator = oHashtable.Keys.GetEnumerator();
                while (oEnumerator.MoveNext())
                {
                    sKey = (String)oEnumerator.Current;
                    // The colon stops prefix overlap. "Company" matches "Company:proc" but not
                    // "CompanyGroup:proc". Type.Name has no namespace, so same-named types in
                    // different namespaces share entries.
                    if (sKey.StartsWith(oType.Name + ":"))
                    {
                        oKeyArray.Add(sKey);
                    }
                }
            }

            IEnumerator oDataBlockEnumerator = oKeyArray.GetEnumerator();
            while (oDataBlockEnumerator.MoveNext())
            {
                sKey = (String)oDataBlockEnumerator.Current;
                IClearCachedDataObject(sKey);
            }
        }

        /// <summary>
        /// The DataCache object IClearCachedDataObject method is used to remove a specific object from the
        /// hases based cache. The data cache uses the method to retrieve the provided hash key value 
        /// which stores the serialized output for the method. 
        /// </summary>
        /// <param name="sKey">String that represents the kery to a cache object.</param>
        public void IClearCachedDataObject(String sKey)
        {
            // All four steps run under one lock so no reader sees a key in one collection and not
            // in another. Monitor locks are re-entrant, which lets ICheckExpiration and
            // ICleanCache call this while already holding oSyncRoot. A null key is ignored.
            lock (oSyncRoot)
            {
                if (sKey != null)
                {
                    // In memory mode the stored byte[] casts to null here, so only disc entries
                    // lose a file.
                    IUnSerializeDataObject(oHashtable[sKey] as String);
                    oHashtable.Remove(sKey);
                    oExpirationTable.Remove(sKey);
                    oHashKeys.Remove(sKey);
                }
            }
        }

        /// <summary>
        /// The DataCache object IGetCachedDataObject method is used to retrieve a cached object denoted by a hashtable
        /// key. If the compute key does not exist in the system null is returned.
        /// </summary>
        /// <param name="sProcedureName">Stored procedure name.</param>
        /// <param name="oSqlParameters">SQL SERVER sql parameter array.</param>
        /// <param name="oType">A System.Type that denotes the class the cache object invoke the method.</param>
        /// <returns>A cached object or a null object reference.</returns>
        public Object IGetCachedDataObject(String sProcedureName, SqlParameter[] oSqlParameters, Type oType)
        {
            // Builds the key from the short type name, the procedure name and each parameter in
            // array order. For example, typeof(Company), "usp_Get" and @Id=5 give
            // "Company:usp_Get:[@Id=5]". The same parameters in another order give a different
            // key. This text must match IAddCachedDataObject exactly, or adds and reads will never
            // meet.
            String sKey = oType.Name + ":" + sProcedureName;

            if (oSqlParameters != null)
            {
                foreach (SqlParameter oSqlParameter in oSqlParameters)
                {
                    sKey =
                        sKey + ":[" + oSqlParameter.ParameterName + "=" +
                        ((oSqlParameter.Value == null) ? "null" : oSqlParameter.Value.ToString()) + "]";
                }
            }
            return IGetCachedDataObject(sKey);
        }

        public Object IGetDataObjectCacheHash(String sKey)
        {
            Object oReturn;
            lock (oSyncRoot)
            {
                oReturn = oHashtable[sKey];
            }
            return oReturn;
        }

        /// <summary>
        /// The DataCache object IGetCachedDataObject method is used to retrieve a cached object denoted by a hashtable
        /// key. If the compute key does not exist in the system null is returned.
        /// </summary>
        /// <param name="sKey">String that represents the key to a cache object.</param>
        /// <returns>A cached object or a null object reference.</returns>
        public Object IGetCachedDataObject(String sKey)
        {
            // Expiry is checked first, so an expired entry is removed and this call reports a
            // miss. Expiry only happens on read. Unread entries stay until cleanup or an explicit
            // clear.
            ICheckExpiration(sKey);
            // The stored form is fetched under the lock but deserialized outside it, so a slow
            // deserialize does not block other threads. If the entry is cleared in between, a disc
            // read finds no file and returns null.
            Object oHashObject = IGetDataObjectCacheHash(sKey);

            if (oHashObject != null)
            {
                // Each hit deserializes a new object graph, so callers never share instances with
                // the cache or with each other.
                Object oDataObject = IDeSerializeDataObject(oHashObject);

                lock (oSyncRoot)
                {
                    // Move to the front of the key list, unless it has been cleared meanwhile
                    if (oHashtable.Contains(sKey))
                    {
                        // The key is moved only if still present. Re-inserting a cleared key here
                        // would leave it in oHashKeys with no stored value.
                        oHashKeys.Remove(sKey);
                        oHashKeys.Insert(0, sKey);
                    }
                }

                // A null result means the stored form could not be read back. The entry is dropped
                // so the next read goes to the source.
                if (oDataObject == null)
                {
                    IClearCachedDataObject(sKey);
                }
                return oDataObject;
            }
            return null;
        }

        /// <summary>
        /// The DataCache object ICheckExpiration method is used to check if a cached data object has expired
        /// using the Expiration table. If the key is found and the time has expired the method will
        /// remove the entry.
        /// </summary>
        /// <param name="sKey">A String denoting the key to a cached on </param>
        public void ICheckExpiration(String sKey)
        {
            DateTime oDateTime;
            lock (oSyncRoot)
            {
                if (oExpirationTable.Contains(sKey))
                {
                    oDateTime = (DateTime)oExpirationTable[sKey];
                    // Both sides use DateTime.Now, so the comparison stays in local time. An entry
                    // expires on the first read after its time passes.
                    if (oDateTime < DateTime.Now)
                    {
                        IClearCachedDataObject(sKey);
                    }
                }
            }
        }

        /// <summary>
        /// The DataCache object IAddCachedDataObject method is used to create a hask key for a SPROC, SQL parameter
        /// and a object prototype (object type). This method should be used when dealing with procedures that execute
        /// against the DBMS, SQL SERVER.
        /// </summary>
        /// <param name="sProcedureName">Stored procedure name.</param>
        /// <param name="oSqlParameters">SQL SERVER sql parameter array.</param>
        /// <param name="oDataObject">A .NET cli object that can be serialized by using the </param>
        /// <param name="oType">A System.Type that denotes the class the cache object invoke the method.</param>
        public void IAddCachedDataObject(String sProcedureName, SqlParameter[] oSqlParameters, Object oDataObject, Type oType)
        {
            // Must produce exactly the key that IGetCachedDataObject builds for the same
            // arguments.
            String sKey = oType.Name + ":" + sProcedureName;

            if (oSqlParameters != null)
            {
                foreach (SqlParameter oSqlParameter in oSqlParameters)
                {
                    sKey =
                        sKey + ":[" + oSqlParameter.ParameterName + "=" +
                        ((oSqlParameter.Value == null) ? "null" : oSqlParameter.Value.ToString()) + "]";
                }
            }
            IAddCachedDataObject(sKey, oDataObject);
        }

        /// <summary>
        /// The DataCache object IAddCachedDataObject method is used to add a .NET clr object to the in memory cache.
        /// If the object already exists by checking the has key value the method will ignore the call.
        /// </summary>
        /// <param name="sKey">String. This should be unique hash key that is used to find a cache data object quickly.</param>
        /// <param name="oDataObject"></param>
        public void IAddCachedDataObject(String sKey, Object oDataObject)
        {
            // Serialization happens before the lock and before knowing whether the key exists. In
            // disc mode a file may be written only to be deleted again at 552.
            Object oCacheObject = ISerializeDataObject(oDataObject);
            if (oCacheObject != null)
            {
                lock (oSyncRoot)
                {
                    if (!oHashtable.Contains(sKey))
                    {
                        // key does not exist in cache.
                        oHashtable.Add(sKey, oCacheObject);
                        // Expiry is fixed here. Later reads move the key to the front but do not
                        // extend its life.
                        oExpirationTable.Add(sKey, System.DateTime.Now.Add(oExpireTime));
                        oHashKeys.Insert(0, sKey);
                    }
                    else
                    {
                        // For a duplicate key the first stored value wins and its expiry is
                        // unchanged. The new copy is discarded, and in disc mode its file is
                        // removed.
                        IUnSerializeDataObject(oCacheObject as String);
                    }
                }
            }
            // Runs after every add, including ignored duplicates and failed serializations.
            ICleanCache();
        }

        /// <summary>
        /// The DataCache object ICleanCache method is used to remove elements from the cache.
        /// If the maximum cache size is reached will will start to remove elements from the
        /// cache.
        /// </summary>
        private void ICleanCache()
        {
            lock (oSyncRoot)
            {
                if (oHashKeys.Count > iMaxCacheSize)
                {
                    // Removes indexes from iMaxCacheSize down to iMinCacheSize + 1, starting at
                    // the tail, so each remaining index stays valid. With the defaults and 201
                    // keys, indexes 200..101 go, which is 100 entries, leaving 101. If min is not
                    // below max, nothing is removed.
                    for (int X = iMaxCacheSize; X > iMinCacheSize; X--)
                    {
                        String sKey = oHashKeys[X] as String;
                        IClearCachedDataObject(sKey);
                    }
                }
            }
        }

        /// <summary>
        /// The DataCache object IClearCache method is used to deallocated memory used by serialized objects
        /// that are stoed, is clearly only used within the finalize and dispose method.
        /// </summary>
        private void IClearCache()
        {
            lock (oSyncRoot)
            {
                // Each value is cast to String, so this is only valid when every value is a file
                // path, which is why Dispose calls it only in disc mode. The tables themselves are
                // not emptied.
                foreach (String sFileName in oHashtable.Values)
                {
                    IUnSerializeDataObject(sFileName);
                }
            }
        }

        /// <summary>
        /// The DataCache object GetDataObjectCacheKeys method is used to retrieve a array of keys that are used to
        /// quickly index and retrieve the cache object that stores the serialized output. The method is thread
        /// safe and conducts a sysncronized block and returns it's results as a array object.
        /// </summary>
        /// <returns>Return a array <see cref="System.String"/> of all the cache object keys. If there are no entries in
        /// the datacache a empty array is returned.</returns>
        public static String[] GetDataObjectCacheKeys()
        {
            // Every static member forwards to the single shared instance.
            return GetDataCache().IGetDataObjectCacheKeys();
        }

        /// <summary>
        /// The DataCache object GetDataObjectCacheHash method is used to return a generated byte buffer that represents a
        /// serailzed .NET cli object. The cache object. The hash key is
        /// used to locate a byte buffer that is used as the in memory repsitory for the cached .NET cli object.
        /// </summary>
        /// <param name="sKey">String. Should be a unique hash key that is used to find a cache data object quickly.</param>
        /// <returns>Returns a byte buffer or a null reference.</returns>
        public static Object GetDataObjectCacheHash(String sKey)
        {
            return GetDataCache().IGetDataObjectCacheHash(sKey);
        }

        /// <summary>
        /// The DataCache object SerializeDataObject method is a static method that serializes a object according to it's
        /// caching setting. If the caching mode is set to hash then the a byte buffer is return that represents the
        /// serialized output. The static method is typically called by the entry point and is a wrapper around the class 
        /// singleton private instance method.
        /// </summary>
        /// <param name="oDataObject">Takes a .NET cli object that is serialized.</param>
        /// <returns>Returns a byte buffer that is the serialized cached object.</returns>
        public static Object SerializeDataObject(Object oDataObject)
        {
            return GetDataCache().ISerializeDataObject(oDataObject);
        }

        /// <summary>
        /// The DataCache object DeSerializeDataObject method is used to deserialize the cache object from the in memory
        /// repository, transforming it back into a valid object that can called against. If we are retriving a cache
        /// object a byte buffer is transformed back into a .NET cli object that is local method scope.
        /// </summary>
        /// <param name="oCacheObject">The caching object that is deserialzed back into a .NET cli object.</param>
        /// <returns>Returns a .NET cli object or a null object reference.</returns>
        public static Object DeSerializeDataObject(Object oCacheObject)
        {
            return GetDataCache().IDeSerializeDataObject(oCacheObject);
        }

        /// <summary>
        /// The DataCache object UnSerializeDataObject method is deprecated. The static method is a macro for the deprecated
        /// disc level caching of serialized objects. 
        /// </summary>
        /// <param name="sFileName">This is a deprecated method that should not be used at all within the subsystem.</param>
        public static void UnSerializeDataObject(String sFileName)
        {
            GetDataCache().IUnSerializeDataObject(sFileName);
        }

        /// <summary>
        /// The DataCache object ClearCachedDataObject method is used to delete data objects from the cache that start
        /// with the a specific data block key pattern. For example, if the method is passed typeof(Company) then
        /// all cached objects that begin with the pattern Company :" will be deleted.
        /// </summary>
        /// <param name="oType">Type of clr object timestamp blocks to scan for.</param>
        public static void ClearCachedDataObject(Type oType)
        {
            GetDataCache().IClearCachedDataObject(oType);
        }

        /// <summary>
        /// The DataCache object ClearCachedDataObject method is used to delete data object from the cache that matches
        /// a unique hask key identifier that is associated with a data object.
        /// </summary>
        /// <param name="sKey">Should be a unique hask key that is used to find a cache data object quickly.</param>
        public static void ClearCachedDataObject(String sKey)
        {
            GetDataCache().IClearCachedDataObject(sKey);
        }

        /// <summary>
        /// The DataCache object GetCachedDataObject method is used to retrieve a cached object. When we have a
        /// stored procedure that is goign to execute against DBMS (SQL SERVER) we can pass the sql stored procedure
        /// name and the sql parameter array to generate a hashed key (computed from a string adhering to the method
        /// parameters). The key is passed in when as a retrieve for data object is made. This method will generate
        /// the hask key for you.
        /// </summary>
        /// <param name="sProcedureName">Stored procedure name.</param>
        /// <param name="oSqlParameters">SQL SERVER sql parameter array.</param>
        /// <param name="oType">A System.Type that denotes the class the cache object invoke the method.</param>
        /// <returns>A cached object or a null object reference.</returns>
        public static Object GetCachedDataObject(String sProcedureName, SqlParameter[] oSqlParameters, Type oType)
        {
            return GetDataCache().IGetCachedDataObject(sProcedureName, oSqlParameters, oType);
        }

        /// <summary>
        /// The DataCache object GetCachedDataObject method provides a standardized way to retrieve a cahced object.
        /// The method is delivery wrapper that retrieves the cached object. The key is passed in by the user and
        /// is used to uniqualy associate a cached object with a hash structure.
        /// </summary>
        /// <param name="sKey">Should be a unique hask key that is used to find a cache data object quickly.</param>
        /// <returns>A cached .NET cli object or a null object reference.</returns>
        public static Object GetCachedDataObject(String sKey)
        {
            return GetDataCache().IGetCachedDataObject(sKey);
        }

        /// <summary>
        /// The DataCache object AddCachedDataObject method is used to cache .NET cli objecst to be served quickly. For
        /// this particular method the id for the cached object is computed by passing in the sProcedureName,
        /// oSqlParameters and a reference to the object type.
        /// </summary>
        /// <param name="sProcedureName">Stored procedure name.</param>
        /// <param name="oSqlParameters">SQL SERVER sql parameter array.</param>
        /// <param name="oDataObject">A .NET cli object that can be serialized by using the </param>
        /// <param name="oType">A System.Type that denotes the class the cache object invoke the method.</param>
        public static void AddCachedDataObject(String sProcedureName, SqlParameter[] oSqlParameters, Object oDataObject, Type oType)
        {
            GetDataCache().IAddCachedDataObject(sProcedureName, oSqlParameters, oDataObject, oType);
        }

        /// <summary>
        /// The DataCache object AddCachedDataObject method is used to cache .NET cli objects to be served quickly.
        /// The unique cache id is provided by the sKey parameters.
        /// </summary>
        /// <param name="sKey">String. Should be a unique hash key that is used to find a cache data object quickly.</param>
        /// <param name="oDataObject">A .NET cli object that can be serialized by using the </param>
        public static void AddCachedDataObject(String sKey, Object oDataObject)
        {
            GetDataCache().IAddCachedDataObject(sKey, oDataObject);
        }

        #region IDisposible Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(Boolean bDisposing)
        {
            if (bDisposing)
            {
            }
            // Cache files are not managed objects, so they are removed whether the call comes from
            // Dispose or from the finalizer. Memory mode has nothing outside the process to
            // release.
            if (iCacheMode == CACHE_MODE_DISC)
            {
                IClearCache();
            }
        }

        /// <summary>
        /// The DataCache destructor used to guarantee rounding operations for resources in encapsulated in the
        /// top level object that is being declared.
        /// </summary>
        ~DataCache()
        {
            // Runs when the instance is finalized. In disc mode this deletes the files of every
            // entry still held.
            Dispose(false);
        }

        #endregion
    }
}
