/*
 * Gives data classes a shared key-value store keyed by int or string in one Hashtable, typed
 * lookups, and enumeration over the stored values. It also declares an abstract LoadAssetBundle
 * that subclasses such as DataTableManager supply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Data
{
    public abstract class DataManager : IEnumerable
    {
        public List<LoadData> datalist = new List<LoadData>();

        public class LoadData
        {
            public LoadData(string name, bool load, float provalue)
            {
                dataname = name;
                isloaded = load;
                progress = provalue;
                pastprogress = 0.0f;
            }
            public string dataname;
            public bool isloaded;
            public float progress;
            public float pastprogress;
        }

        /// <summary>
        /// Int and string keys share this table but stay distinct, so 5 and "5" are two entries.
        /// </summary>
        public Hashtable _dataTable = new Hashtable();

        public void AddData(int key, object value)
        {
            // Removing first makes a repeated key replace its value instead of making Add throw;
            // removing a missing key does nothing.
            _dataTable.Remove(key);
            _dataTable.Add(key, value);
        }

        public object GetData(int key)
        {
            if (_dataTable.Contains(key) == false)
                return null;

            return _dataTable[key];
        }

        public void AddData(string key, object value)
        {
            _dataTable.Remove(key);
            _dataTable.Add(key, value);
        }

        public object GetData(string key)
        {
            if (_dataTable.Contains(key) == false)
                return null;

            return _dataTable[key];
        }

        public T GetData<T>(int key) where T : class
        {
            // The as cast gives null both for a missing key and for a value of another type.
            return GetData(key) as T;
        }

        public T GetData<T>(string key) where T : class
        {
            return GetData(key) as T;
        }

        public IEnumerator GetEnumerator()
        {
            // Yields values only, in Hashtable order, which does not follow insertion order.
            return _dataTable.Values.GetEnumerator();
        }

        public abstract void LoadAssetBundle(string url, int Version = -1);
    }
}
