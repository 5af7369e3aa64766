// Stand-in for the Parse client, not the client: an in-memory store of users and of objects of
// registered classes; tasks end off the main thread.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Row = System.Collections.Generic.Dictionary<string, object>;
using ErrorCode = Parse.ParseException.ErrorCode;

namespace Parse
{
    public class ParseClassNameAttribute : Attribute
    {
        public readonly string ClassName;

        public ParseClassNameAttribute(string className)
        {
            ClassName = className;
        }
    }

    public class ParseException : Exception
    {
        public enum ErrorCode { ObjectNotFound, UsernameTaken }

        public readonly ErrorCode Code;

        public ParseException(ErrorCode code, string message) : base(message)
        {
            Code = code;
        }
    }

    public class ParseObject
    {
        internal static readonly object StoreLock = new object();
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static readonly Dictionary<string, List<Row>> _rows = new Dictionary<string, List<Row>>();
        Row _fields = new Row(), _row;

        public object this[string key]
        {
            get { return _fields[key]; }
            set { _fields[key] = value; }
        }

        public static void RegisterSubclass<T>() where T : ParseObject
        {
            lock (StoreLock)
            {
                string name = ClassName(typeof(T));
                _types[name] = typeof(T);
                if (!_rows.ContainsKey(name))
                    _rows[name] = new List<Row>();
            }
        }

        public Task SaveAsync()
        {
            // Saving gives the object no object id or timestamps, unlike Parse, which assigns both
            // once a save succeeds.
            return Task.Run(new Action(Save));
        }

        internal void Save()
        {
            lock (StoreLock)
            {
                if (_row == null)
                    _rows[ClassName(GetType())].Add(_row = new Row());
                foreach (string key in _fields.Keys)
                    _row[key] = _fields[key];
            }
        }

        internal static ParseObject Find(string className, Predicate<Row> match)
        {
            lock (StoreLock)
            {
                Row row = _rows[className].Find(match);
                if (row == null)
                    return null;
                ParseObject found = (ParseObject)Activator.CreateInstance(_types[className]);
                found._row = row;
                found._fields = new Row(row);
                return found;
            }
        }

        internal static string ClassName(Type type)
        {
            return ((ParseClassNameAttribute)Attribute.GetCustomAttribute(type, typeof(ParseClassNameAttribute))).ClassName;
        }
    }

    [ParseClassName("_User")]
    public class ParseUser : ParseObject
    {
        public static ParseUser CurrentUser { get; private set; }

        public string Username
        {
            get { return (string)this["username"]; }
            set { this["username"] = value; }
        }

        public string Password
        {
            set { this["password"] = value; }
        }

        public Task SignUpAsync()
        {
            return Task.Run(() =>
            {
                lock (StoreLock)
                {
                    // Only a taken name stops a sign-up here, while Parse also rejects a user
                    // whose name or password is empty.
                    if (FindUser(Username) != null)
                        throw new ParseException(ErrorCode.UsernameTaken, "Username taken.");
                    Save();
                    CurrentUser = this;
                }
            });
        }

        public static Task<ParseUser> LogInAsync(string username, string password)
        {
            return Task.Run(() =>
            {
                ParseUser user = FindUser(username);
                if (user == null || !password.Equals(user["password"]))
                    throw new ParseException(ErrorCode.ObjectNotFound, "Invalid login parameters.");
                return CurrentUser = user;
            });
        }

        public static void LogOut()
        {
            CurrentUser = null;
        }

        static ParseUser FindUser(string username)
        {
            return (ParseUser)Find("_User", row => username.Equals(row["username"]));
        }
    }

    public class ParseQuery<T> where T : ParseObject
    {
        Predicate<Row> _match = row => true;

        public ParseQuery<T> WhereGreaterThan(string key, object value)
        {
            Predicate<Row> before = _match;
            _match = row =>
            {
                object field;
                return before(row) && row.TryGetValue(key, out field) && Convert.ToDouble(field) > Convert.ToDouble(value);
            };
            return this;
        }

        public Task<T> FirstOrDefaultAsync()
        {
            return Task.Run(() => (T)ParseObject.Find(ParseObject.ClassName(typeof(T)), _match));
        }
    }
}
