using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrareNia;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

// The player and the client hold statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dest.Tests
{
    /// <summary>
    /// The client run through the start, for the job tests: a data folder of its own with the
    /// catalogue made from 002_Dest/catalogue.sql (the wall category "墙壁" and the rows a test adds),
    /// the start's scene, and lines fed through the start's own line handling. Start and Send give
    /// the native calls ("_Name argument") the client printed meanwhile.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly string DataFolder;

        /// <summary>
        /// The catalogue file, as the host passes it to fnSetDataBase.
        /// </summary>
        public readonly string Catalogue;

        readonly StringWriter output = new StringWriter();
        int printedLength;

        public Harness()
        {
            ResetStatics();
            DataFolder = Path.Combine(Path.GetTempPath(), "Dest.Tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Catalogue = Path.Combine(DataFolder, "app.db");
            Sql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalogue.sql")));
            Sql("INSERT INTO ProductCategories (ID, Name, ParentID) VALUES (@p0, @p1, 0)", 1, "墙壁");
        }

        /// <summary>
        /// The house being edited.
        /// </summary>
        public HouseLayoutSolutionDto House
        {
            get { return ShareMethods.currentProgramData; }
        }

        /// <summary>
        /// Runs SQL on the catalogue; values are the parameters @p0, @p1, ...
        /// </summary>
        public void Sql(string sql, params object[] values)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = Catalogue;
            builder.Pooling = false;
            using (SqliteConnection connection = new SqliteConnection(builder.ToString()))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    for (int i = 0; i < values.Length; i++)
                    {
                        command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                    }
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Builds the scene and runs it as the start does; gives what its Start printed.
        /// </summary>
        public List<string> Start()
        {
            Program.Start(DataFolder, output);
            return Printed();
        }

        /// <summary>
        /// Feeds host messages and touches, one a line, and gives what they printed.
        /// </summary>
        public List<string> Send(params string[] lines)
        {
            foreach (string line in lines)
            {
                Program.Line(line);
            }
            return Printed();
        }

        public GameObject Find(string name)
        {
            return GameObject.Find(name);
        }

        /// <summary>
        /// A harness started, with the catalogue's path sent.
        /// </summary>
        public static Harness Started()
        {
            Harness h = new Harness();
            h.Start();
            h.Send("fnSetDataBase " + h.Catalogue);
            return h;
        }

        /// <summary>
        /// The argument of the last printed call of that name; null when there is none.
        /// </summary>
        public static string Arg(List<string> printed, string name)
        {
            return printed.Where(line => line.StartsWith(name + " ")).Select(line => line.Substring(name.Length + 1)).LastOrDefault();
        }

        /// <summary>
        /// The floor-plan engine of accurate draw.
        /// </summary>
        public static DrawingEnginee Engine
        {
            get { return AccurateDrawCreateGObj.current.drawingEnginee; }
        }

        List<string> Printed()
        {
            string text = output.ToString();
            List<string> lines = new List<string>(text.Substring(printedLength).Split('\n'));
            printedLength = text.Length;
            lines.RemoveAt(lines.Count - 1);
            return lines;
        }

        public void Dispose()
        {
            Player.Reset();
            Directory.Delete(DataFolder, true);
        }

        /// <summary>
        /// Unity keeps statics across scene loads and the client relies on it, so a test starts
        /// from a fresh process's values instead: every static field of the client's types is
        /// cleared, then each type initializer runs again. (TypeInitializer.Invoke does not run an
        /// initializer twice, so it is called through its function pointer.)
        /// </summary>
        public static unsafe void ResetStatics()
        {
            Player.Reset();
            List<Type> types = new List<Type>();
            foreach (Type type in typeof(GlobalObject).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters || type.Name.StartsWith("<"))
                {
                    continue;
                }
                types.Add(type);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
            }
            foreach (Type type in types)
            {
                if (type.TypeInitializer != null)
                {
                    ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
                }
            }
        }
    }
}
