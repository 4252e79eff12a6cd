// Stand-in for Entity Framework 4's System.Data.Objects (System.Data.Entity): the smallest
// ObjectContext surface the designer code of Proxy.Data binds to. EF4 can't load a model under Mono,
// so each function import runs as the PostgreSQL function of the same name through Npgsql, its
// parameters passed in order, and each result column fills the property of the same name (any case).
// A column named like a parameter hands its value back through ObjectParameter.Value (PostgreSQL
// OUT/INOUT parameters).
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Data.EntityClient;
using System.Linq;
using System.Reflection;
using Npgsql;
using NpgsqlTypes;

namespace System.Data.Objects
{
    public enum MergeOption
    {
        AppendOnly,
        OverwriteChanges,
        PreserveChanges,
        NoTracking
    }

    public sealed class ObjectContextOptions
    {
        public bool LazyLoadingEnabled { get; set; }
    }

    public class ObjectSet<TEntity> where TEntity : class
    {
    }

    public sealed class ObjectParameter
    {
        public ObjectParameter(string name, object value)
        {
            Name = name;
            Value = value;
            ParameterType = value.GetType();
        }

        public ObjectParameter(string name, Type type)
        {
            Name = name;
            ParameterType = type;
        }

        public string Name { get; private set; }

        public Type ParameterType { get; private set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// The rows of one function call, read when the call runs.
    /// </summary>
    public class ObjectResult<T> : IEnumerable<T>, IDisposable
    {
        private readonly List<T> rows;

        internal ObjectResult(List<T> rows)
        {
            this.rows = rows;
        }

        /// <summary>
        /// Rows here can be enumerated any number of times, unlike Entity Framework, whose
        /// ObjectResult throws when enumerated a second time.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ObjectContext : IDisposable
    {
        private readonly string connectionString;

        /// <summary>
        /// "name=X" reads the connection string X of the configuration file; an EF connection
        /// string ("metadata=...;provider connection string=...") gives its provider part.
        /// </summary>
        public ObjectContext(string connectionString, string defaultContainerName)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object value;
            if (builder.Count == 1 && builder.TryGetValue("name", out value))
            {
                ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[(string)value];
                if (setting == null)
                {
                    throw new ArgumentException(string.Format("The specified named connection is either not found in the configuration, not intended to be used with the EntityClient provider, or not valid: {0}", value));
                }
                builder.ConnectionString = setting.ConnectionString;
                connectionString = setting.ConnectionString;
            }
            if (builder.TryGetValue("provider connection string", out value))
            {
                connectionString = (string)value;
            }
            this.connectionString = connectionString;
            ContextOptions = new ObjectContextOptions();
        }

        public ObjectContext(EntityConnection connection, string defaultContainerName)
            : this(connection.ConnectionString, defaultContainerName)
        {
        }

        public ObjectContextOptions ContextOptions { get; private set; }

        /// <summary>
        /// The set name is ignored and the set returned has no members, unlike Entity Framework,
        /// which resolves the name against the model and returns a queryable set.
        /// </summary>
        public ObjectSet<TEntity> CreateObjectSet<TEntity>(string entitySetName) where TEntity : class
        {
            return new ObjectSet<TEntity>();
        }

        /// <summary>
        /// Nothing saves added objects here: all writes go through function imports.
        /// </summary>
        public void AddObject(string entitySetName, object entity)
        {
            throw new NotSupportedException("Only function imports are supported.");
        }

        /// <summary>
        /// Runs the function; columns named like a parameter set its Value. Returns the function's
        /// integer result when it has one, else -1.
        /// </summary>
        public int ExecuteFunction(string functionName, params ObjectParameter[] parameters)
        {
            // The value returned differs from Entity Framework, whose non-generic ExecuteFunction
            // returns the number of rows affected.
            int result = -1;
            Run(functionName, parameters, reader =>
            {
                if (!reader.Read())
                {
                    return;
                }
                bool output = false;
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    ObjectParameter parameter = parameters.FirstOrDefault(p => string.Equals(p.Name, reader.GetName(i), StringComparison.OrdinalIgnoreCase));
                    if (parameter != null)
                    {
                        parameter.Value = reader.IsDBNull(i) ? null : Convert.ChangeType(reader.GetValue(i), parameter.ParameterType);
                        output = true;
                    }
                }
                if (!output && reader.FieldCount == 1 && !reader.IsDBNull(0) && reader.GetValue(0) is int)
                {
                    result = reader.GetInt32(0);
                }
            });
            return result;
        }

        public ObjectResult<TElement> ExecuteFunction<TElement>(string functionName, params ObjectParameter[] parameters)
        {
            return ExecuteFunction<TElement>(functionName, MergeOption.AppendOnly, parameters);
        }

        /// <summary>
        /// A scalar element type takes the first column; any other is filled by column name.
        /// </summary>
        public ObjectResult<TElement> ExecuteFunction<TElement>(string functionName, MergeOption mergeOption, params ObjectParameter[] parameters)
        {
            // The mergeOption is ignored and no row is tracked by the context, and no output
            // parameter is ever set on this path, unlike Entity Framework, which attaches entity
            // results for AppendOnly and fills output parameters once the results have been read.
            var rows = new List<TElement>();
            Type type = Nullable.GetUnderlyingType(typeof(TElement)) ?? typeof(TElement);
            bool scalar = type.IsPrimitive || type == typeof(string);
            Run(functionName, parameters, reader =>
            {
                var properties = new PropertyInfo[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount && !scalar; i++)
                {
                    properties[i] = type.GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                }
                while (reader.Read())
                {
                    if (scalar)
                    {
                        rows.Add((TElement)ToType(reader.GetValue(0), typeof(TElement)));
                        continue;
                    }
                    TElement row = (TElement)Activator.CreateInstance(type);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (properties[i] != null && properties[i].CanWrite)
                        {
                            properties[i].SetValue(row, ToType(reader.GetValue(i), properties[i].PropertyType));
                        }
                    }
                    rows.Add(row);
                }
            });
            return new ObjectResult<TElement>(rows);
        }

        public void Dispose()
        {
        }

        private void Run(string functionName, ObjectParameter[] parameters, Action<NpgsqlDataReader> read)
        {
            using (var conn = new NpgsqlConnection(connectionString))
            {
                conn.Open();
                var cmd = new NpgsqlCommand(string.Format("SELECT * FROM {0}({1})", functionName,
                    string.Join(", ", parameters.Select((p, i) => "@p" + i))), conn);
                for (int i = 0; i < parameters.Length; i++)
                {
                    object value = parameters[i].Value;
                    if (value is byte)
                    {
                        value = (short)(byte)value;
                    }
                    cmd.Parameters.Add(new NpgsqlParameter("p" + i, DbType(parameters[i].ParameterType)) { Value = value ?? DBNull.Value });
                }
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    read(reader);
                }
            }
        }

        private static NpgsqlDbType DbType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(Guid)) return NpgsqlDbType.Uuid;
            if (type == typeof(int)) return NpgsqlDbType.Integer;
            if (type == typeof(long)) return NpgsqlDbType.Bigint;
            if (type == typeof(byte) || type == typeof(short)) return NpgsqlDbType.Smallint;
            if (type == typeof(bool)) return NpgsqlDbType.Boolean;
            if (type == typeof(DateTime)) return NpgsqlDbType.Timestamp;
            if (type == typeof(byte[])) return NpgsqlDbType.Bytea;
            if (type == typeof(double)) return NpgsqlDbType.Double;
            if (type == typeof(decimal)) return NpgsqlDbType.Numeric;
            return NpgsqlDbType.Text;
        }

        /// <summary>
        /// NULL stays null for a type that takes it and the default otherwise.
        /// </summary>
        private static object ToType(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == DBNull.Value)
            {
                return target == type && type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (target == typeof(Guid) && value is string)
            {
                return Guid.Parse((string)value);
            }
            return target.IsInstanceOfType(value) ? value : Convert.ChangeType(value, target);
        }
    }
}
