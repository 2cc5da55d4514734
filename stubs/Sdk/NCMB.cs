// Stand-in for the NIFCLOUD mobile backend SDK (NCMB: NCMBObject, NCMBQuery<T>, NCMBException and the callbacks), the
// members Ranking calls. The server is in memory for the run: saved objects are kept by class, queries answer their
// where/order/limit/count from them. Find answers at once; the Async calls answer on the next frame, as a reply would.
// While ServerDown (set by a test's own call), Find answers with an error, as with the network down.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace NCMB
{
	public delegate void NCMBCallback(NCMBException error);
	public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
	public delegate void NCMBCountCallback(int count, NCMBException error);

	/// <summary>A server error; the stand-in's server fails only while ServerDown.</summary>
	public class NCMBException : Exception { }

	/// <summary>A row of a class: named fields. A saved object keeps its id, so saving it again updates its row.</summary>
	public class NCMBObject
	{
		static readonly Dictionary<string, List<NCMBObject>> _Server = new Dictionary<string, List<NCMBObject>>();
		static int _NextId;
		static NCMBObject() { Engine.ResetStatics += () => { _Server.Clear(); ServerDown = false; }; }

		/// <summary>The network is down: Find answers with an error.</summary>
		public static bool ServerDown;

		readonly string _ClassName;
		readonly Dictionary<string, object> _Fields = new Dictionary<string, object>();
		string _ObjectId;

		public NCMBObject(string className) { _ClassName = className; }
		public object this[string key] { get => _Fields[key]; set => _Fields[key] = value; }

		/// <summary>Stores a copy of the fields on the server now; the callback comes on the next frame.</summary>
		public void SaveAsync(NCMBCallback callback)
		{
			if (!_Server.TryGetValue(_ClassName, out var rows)) _Server[_ClassName] = rows = new List<NCMBObject>();
			if (_ObjectId == null) _ObjectId = (++_NextId).ToString();
			rows.RemoveAll(r => r._ObjectId == _ObjectId);
			rows.Add(Copy());
			Sdk.Record("NCMB.SaveAsync " + _ClassName + " " + _ObjectId + " " + string.Join(" ", _Fields.Select(f => f.Key + "=" + f.Value)));
			Sdk.Later(0, () => callback?.Invoke(null));
		}

		NCMBObject Copy()
		{
			var o = new NCMBObject(_ClassName) { _ObjectId = _ObjectId };
			foreach (var f in _Fields) o._Fields[f.Key] = f.Value;
			return o;
		}
		internal bool TryGet(string key, out object value) => _Fields.TryGetValue(key, out value);
		internal static IEnumerable<NCMBObject> Rows(string className) => _Server.TryGetValue(className, out var rows) ? rows.Select(r => r.Copy()).ToList() : new List<NCMBObject>();
	}

	/// <summary>A query on one class: conditions, order and limit, answered from the stand-in's server.</summary>
	public class NCMBQuery<T> where T : NCMBObject
	{
		readonly string _ClassName;
		readonly List<Func<NCMBObject, bool>> _Where = new List<Func<NCMBObject, bool>>();
		readonly List<string> _OrderDescending = new List<string>();

		/// <summary>Most rows a find returns (the server's default is 100).</summary>
		public int Limit { get; set; } = 100;

		public NCMBQuery(string className) { _ClassName = className; }

		public NCMBQuery<T> WhereEqualTo(string key, object value) { _Where.Add(o => o.TryGet(key, out var v) && Compare(v, value) == 0); return this; }
		public NCMBQuery<T> WhereGreaterThan(string key, object value) { _Where.Add(o => o.TryGet(key, out var v) && Compare(v, value) > 0); return this; }
		public NCMBQuery<T> OrderByDescending(string key) { _OrderDescending.Add(key); return this; }

		/// <summary>Numbers compare by value whatever their type; other values by their own order.</summary>
		static int Compare(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b)) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			if (a == null || b == null) return a == b ? 0 : a == null ? -1 : 1;
			if (a.GetType() == b.GetType() && a is IComparable c) return c.CompareTo(b);
			return Equals(a, b) ? 0 : string.CompareOrdinal(a.ToString(), b.ToString());
		}
		static bool IsNumber(object o) => o is int || o is long || o is float || o is double || o is short || o is byte || o is uint || o is ulong || o is decimal;

		IEnumerable<NCMBObject> Matches() => NCMBObject.Rows(_ClassName).Where(o => _Where.All(w => w(o)));

		List<T> Answer()
		{
			IEnumerable<NCMBObject> rows = Matches();
			foreach (var key in _OrderDescending.AsEnumerable().Reverse())
				rows = rows.OrderByDescending(o => o.TryGet(key, out var v) ? v : null, Comparer<object>.Create(Compare));
			return rows.Take(Limit).Cast<T>().ToList();
		}

		/// <summary>Answers at once.</summary>
		public void Find(NCMBQueryCallback<T> callback)
		{
			Sdk.Record("NCMB.Find " + _ClassName);
			if (NCMBObject.ServerDown) callback(null, new NCMBException()); else callback(Answer(), null);
		}
		public void FindAsync(NCMBQueryCallback<T> callback)
		{
			Sdk.Record("NCMB.FindAsync " + _ClassName);
			var found = Answer();
			Sdk.Later(0, () => callback(found, null));
		}
		public void CountAsync(NCMBCountCallback callback)
		{
			Sdk.Record("NCMB.CountAsync " + _ClassName);
			var count = Matches().Count();
			Sdk.Later(0, () => callback(count, null));
		}
	}
}
