/*
 * A string-keyed dictionary of field values that holds either a default dictionary with no table
 * name or one dictionary per table in InnerDics. Keys of the form "table.field" are split at the
 * dot and routed to InnerDics, while plain keys go to DefaultDic or, when it is null, to the first
 * inner dictionary. AppendTableNameToAllFields moves DefaultDic under a table name and sets it to
 * null, which switches Keys, Values, Count and plain-key lookups to the per-table mode.
 * Enumeration and Remove act on DefaultDic only.
 */
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common.Exceptions;
using Bratera.Service.Common.Model;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Bratera.Service.Common
{
  public class FieldDic : IDictionary<string, object>
  {
    /// <summary>
    /// The new instance starts with an empty DefaultDic, so keys are added straight into it. Each
    /// inner dictionary becomes a new Dictionary with the same keys, all mapped to null.
    /// </summary>
    public FieldDic DoCloneWithNullValues()
    {
      var cloned = new FieldDic();

      if (DefaultDic == null)
        cloned.DefaultDic = null;
      else
      {
        foreach (var key in DefaultDic)
          cloned.DefaultDic.Add(key.Key, null);
      }

      foreach (var innerDic in InnerDics)
      {
        IDictionary<string, object> dic = new Dictionary<string, object>();
        foreach (var key in innerDic.Value)
          dic.Add(key.Key, null);

        cloned.InnerDics[innerDic.Key] = dic;
      }

      return cloned;
    }

    /// <summary>
    /// Without deepClone, the clone shares the same DefaultDic and inner dictionary instances, so
    /// writes through either FieldDic show in both. With deepClone, entries are copied into new
    /// dictionaries, but the values themselves are shared.
    /// </summary>
    public FieldDic DoClone(bool deepClone = false)
    {
      var cloned = new FieldDic();

      if (DefaultDic == null)
        cloned.DefaultDic = null;
      else if (deepClone)
      {
        foreach (var key in DefaultDic)
          cloned.DefaultDic.Add(key);
      }
      else
        cloned.DefaultDic = DefaultDic;

      foreach (var innerDic in InnerDics)
      {
        if (deepClone)
        {
          IDictionary<string, object> dic = new Dictionary<string, object>();
          foreach (var key in innerDic.Value)
            dic.Add(key);
          cloned.InnerDics[innerDic.Key] = dic;
        }
        else
          cloned.InnerDics[innerDic.Key] = innerDic.Value;
      }

      return cloned;
    }

    // always must be not null, because no tableName means a default DB table
    public Dictionary<string, IDictionary<string, object>> InnerDics { get; private set; } = new Dictionary<string, IDictionary<string, object>>();
    /// <summary>
    /// When null, plain keys route to the first entry of InnerDics. That entry must then exist, or
    /// First() throws InvalidOperationException.
    /// </summary>
    public IDictionary<string, object> DefaultDic { get; set; } = new Dictionary<string, object>();

    /// <summary>
    /// Wraps the given dictionary by reference and does not copy it. InnerDics stays empty.
    /// </summary>
    public FieldDic(IDictionary<string, object> innerDic)
    {
      DefaultDic = innerDic;
    }

    /// <summary>
    /// Inner dictionaries with the same table name are replaced by reference, not merged key by
    /// key. DefaultDic is taken over by reference only when this one is null or empty; otherwise
    /// the other instance's entries are copied in and overwrite matching keys.
    /// </summary>
    public void MergeWith(FieldDic dic)
    {
      foreach (var innerDic in dic.InnerDics)
        InnerDics[innerDic.Key] = innerDic.Value;

      if ((DefaultDic?.Count ?? 0) == 0)
        DefaultDic = dic.DefaultDic;
      else if (dic.DefaultDic != null)
      {
        foreach (var key in dic.DefaultDic)
          DefaultDic[key.Key] = key.Value;
      }
    }

    public FieldDic() : this((int?)null) { }

    public FieldDic(int? capacity) : this(null, capacity) { }

    /// <summary>
    /// A non-null tableName adds an empty inner dictionary, while DefaultDic keeps its empty
    /// default.
    /// </summary>
    public FieldDic(string tableName, int? capacity = null)
    {
      if (tableName != null)
        InnerDics[tableName] = new Dictionary<string, object>();
    }

    public void SetValue(string tableName, string key, object value)
    {
      InnerDics[tableName][key] = value;
    }

    public object GetValue(string tableName, string key)
    {
      return InnerDics[tableName][key];
    }

    /// <summary>
    /// The key is split at the first dot only: "expenses.amount" reads
    /// InnerDics["expenses"]["amount"], and "a.b.c" reads table "a", field "b.c". A missing table
    /// or field throws KeyNotFoundException.
    /// </summary>
    public object this[string key]
    {
      get
      {
        var i = key.IndexOf('.');
        if (i == -1)
        {
          if (DefaultDic == null)
            return InnerDics.First().Value[key];
          return DefaultDic[key];
        }

        return InnerDics[key.Substring(0, i)][key.Substring(i + 1)];
      }
      set
      {
        var i = key.IndexOf('.');
        if (i == -1)
        {
          if (DefaultDic == null)
            InnerDics.First().Value[key] = value;
          else
            DefaultDic[key] = value;
          return;
        }

        InnerDics[key.Substring(0, i)][key.Substring(i + 1)] = value;
      }
    }

    /// <summary>
    /// In per-table mode, this builds a new list of "table.field" strings, so changes to the list
    /// do not reach the FieldDic.
    /// </summary>
    public ICollection<string> Keys
    {
      get
      {
        if (DefaultDic != null)
          return DefaultDic.Keys;
        else
        {
          var multipleKeys = InnerDics.SelectMany(d => d.Value.Keys.Select(k => d.Key + "." + k)).ToList();
          return multipleKeys;
        }

      }
    }

    public ICollection<object> Values
    {
      get
      {
        if (DefaultDic != null)
          return DefaultDic.Values;
        else
        {
          var multipleValues = InnerDics.SelectMany(d => d.Value.Values).ToList();
          return multipleValues;
        }
      }
    }

    /// <summary>
    /// In per-table mode, this sums the entries of every table.
    /// </summary>
    public int Count
      => DefaultDic == null ? InnerDics.Sum(d => d.Value.Count) : DefaultDic.Count;

    public bool IsReadOnly
      => false;

    public void Add(string key, object value)
    {
      var i = key.IndexOf('.');
      if (i == -1)
      {
        if (DefaultDic == null)
          InnerDics.First().Value.Add(key, value);
        else
          DefaultDic.Add(key, value);
        return;
      }

      InnerDics[key.Substring(0, i)].Add(key.Substring(i + 1), value);
    }

    /// <summary>
    /// Unlike Add(string, object), the key is not split at a dot here.
    /// </summary>
    public void Add(KeyValuePair<string, object> item)
    {
      if (DefaultDic == null)
        InnerDics.First().Value.Add(item);
      else
        DefaultDic.Add(item);
    }

    /// <summary>
    /// Inner dictionaries are emptied, but their table names stay in InnerDics.
    /// </summary>
    public void Clear()
    {
      DefaultDic?.Clear();
      foreach (var dic in InnerDics)
        dic.Value.Clear();
    }

    /// <summary>
    /// Example: DefaultDic {amount} with tableName "expenses" becomes InnerDics["expenses"], and
    /// DefaultDic becomes null. If DefaultDic is already null, the source dictionary (the first
    /// one, or sourceTableName) is also registered under tableName, so both names share one
    /// instance. If tableName already exists, nothing changes. The method returns this so calls can
    /// be chained.
    /// </summary>
    public FieldDic AppendTableNameToAllFields(string tableName, string sourceTableName = null)
    {
      if (!InnerDics.ContainsKey(tableName))
      {
        if (DefaultDic != null)
        {
          InnerDics[tableName] = DefaultDic;
          DefaultDic = null;
        }
        else if (InnerDics.Count > 0)
        {
          var sourceDic = sourceTableName == null ?
            InnerDics.First().Value :
            InnerDics[sourceTableName];
          InnerDics[tableName] = sourceDic;
        }
      }
      return this;
    }

    public bool Contains(KeyValuePair<string, object> item)
    {
      if (DefaultDic?.Contains(item) == true)
        return true;

      foreach (var dic in InnerDics)
      {
        if (dic.Value.Contains(item))
          return true;
      }

      return false;
    }

    public bool ContainsKey(string tableName, string key)
    {
      return InnerDics.TryGetValue(tableName, out var innerDic) && innerDic.ContainsKey(key);
    }

    public bool ContainsKey(string key)
    {
      var i = key.IndexOf('.');
      if (i == -1)
      {
        if (DefaultDic == null)
          return InnerDics.First().Value.ContainsKey(key);
        return DefaultDic.ContainsKey(key);
      }

      return InnerDics.TryGetValue(key.Substring(0, i), out var innerDic) && innerDic.ContainsKey(key.Substring(i + 1));
    }

    /// <summary>
    /// Always throws NotSupportedException.
    /// </summary>
    public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Only DefaultDic is enumerated; entries in InnerDics are not.
    /// </summary>
    public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
    {
      return DefaultDic.GetEnumerator();
    }

    public bool Remove(string key)
    {
      return DefaultDic.Remove(key);
    }

    public bool Remove(KeyValuePair<string, object> item)
    {
      return DefaultDic.Remove(item);
    }

    /// <summary>
    /// value is set to null first, so a false result always leaves it null.
    /// </summary>
    public bool TryGetValue(string tableName, string fieldName, out object value)
    {
      value = null;
      return InnerDics.TryGetValue(tableName, out var innerDic) && innerDic.TryGetValue(fieldName, out value);
    }

    /// <summary>
    /// tableName is ignored when there are no inner dictionaries and a DefaultDic exists.
    /// </summary>
    public bool TryGetValueFromInnerDicsOrDefaultDics(string tableName, string fieldName, out object value)
    {
      value = null;
      if ((InnerDics == null || InnerDics.Count == 0) &&
        DefaultDic != null)
      {
        return DefaultDic.TryGetValue(fieldName, out value);
      }
      else
        return InnerDics != null && InnerDics.TryGetValue(tableName, out var innerDic) && innerDic.TryGetValue(fieldName, out value);
    }

    public bool TryGetValue(string key, out object value)
    {
      value = null;
      List<string> dbSchemas = new List<string>() { "sys.database_", "integrations.", "perdiems.", "teams." };
      // Keys starting with one of these schema prefixes split at the last dot instead of the
      // first. For example, "integrations.settings.code" gives table "integrations.settings" and
      // field "code", while "expenses.amount" gives table "expenses". The indexer and ContainsKey
      // always split at the first dot.
      var i = dbSchemas.Any(dbSchema => key.StartsWith(dbSchema)) ? key.LastIndexOf('.') : key.IndexOf('.');
      if (i == -1)
      {
        if (DefaultDic == null)
          return InnerDics.First().Value.TryGetValue(key, out value);
        return DefaultDic.TryGetValue(key, out value);
      }

      return InnerDics.TryGetValue(key.Substring(0, i), out var innerDic) && innerDic.TryGetValue(key.Substring(i + 1), out value);
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator()
    {
      return DefaultDic.GetEnumerator();
    }
  }
}
