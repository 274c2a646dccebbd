/*
 * Builds a lookup of TriggerCheck objects keyed by each object's name from a serialized array in
 * Awake, and deletes every PlayerPrefs key when the application quits, so the stored progress and
 * language keys do not carry over to the next run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainGameManager : MonoBehaviour
{
    [System.Serializable] private class TriggerItem
    {
        private string key;
        public TriggerCheck Value;

        public string Key => key;

        public void SetKey()
        {
            key = Value.name;
        }
    }
    [System.Serializable] private class TriggerDictionary
    {
        [SerializeField] private TriggerItem[] items;

        public Dictionary<string, TriggerCheck> ToDictionary()
        {
            var dictionary = new Dictionary<string, TriggerCheck>();
            // Each key is read from Value's name at Awake; an unassigned Value fails when its name
            // is read, and two objects with the same name make Dictionary.Add throw.
            foreach (var item in items)
            {
                item.SetKey();
                dictionary.Add(item.Key, item.Value);
            }
            return dictionary;
        }
    }

    [SerializeField] private TriggerDictionary TriggersDict;
    protected Dictionary<string, TriggerCheck> Triggers;

    private void Awake()
    {
        Triggers = TriggersDict.ToDictionary();
    }

    private void OnApplicationQuit()
    {
        PlayerPrefs.DeleteAll();
    }
}
