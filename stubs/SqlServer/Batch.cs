// Stand-in for SQL Server, which can't be had here: reads a T-SQL batch whole, then runs its
// statements in order against the session's database, stopping at the first error. Only the forms
// that the program's SQL and the data files use are read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServer
{
    public class SqlError : Exception
    {
        public int Number;

        public SqlError(int number, string message) : base(message)
        {
            Number = number;
        }
    }

    public class Table
    {
        static int lastId = 100;
        public int Id = ++lastId;
        public string Name;
        public List<string> Columns = new List<string>();
        public List<object[]> Rows = new List<object[]>();
        public int Identity = -1, NextIdentity = 1;

        public int Col(string name)
        {
            int i = Columns.FindIndex(c => c.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
            {
                throw new SqlError(207, "Invalid column name '" + name + "'.");
            }
            return i;
        }

        /// <summary>
        /// Rows are never changed in place, and ALTER gives a table new lists, so a copy needs
        /// only a list of its own.
        /// </summary>
        public Table Copy()
        {
            Table copy = (Table)MemberwiseClone();
            copy.Rows = new List<object[]>(Rows);
            return copy;
        }
    }

    public class Database : Dictionary<string, Table>
    {
        public Database() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public Database Copy()
        {
            Database copy = new Database();
            foreach (Table table in Values)
            {
                copy[table.Name] = table.Copy();
            }
            return copy;
        }
    }

    delegate object Expr(Table table, object[] row);

    public class Batch
    {
        const string Reserved = " select from where order union insert delete declare if begin end create alter and ";
        Session session;
        List<string> tokens;
        int pos;
        Dictionary<string, object> vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        List<string> columns;

        public static void Run(Session session, string sql)
        {
            Batch batch = new Batch { session = session };
            batch.tokens = Regex.Matches(sql, @"--[^\n]*|\s+|'(?:[^']|'')*'|\[[^\]]*\]|@@?\w+|\w+|.")
                .Cast<Match>().Select(m => m.Value).Where(t => !t.StartsWith("--") && t.Trim() != "").ToList();
            batch.Block(null).ForEach(s => s());
        }

        Database Db
        {
            get { return Program.Databases[session.Database]; }
        }

        List<Action> Block(string end)
        {
            List<Action> block = new List<Action>();
            while (end == null ? pos < tokens.Count : !Accept(end))
            {
                block.Add(Statement());
                Accept(";");
            }
            return block;
        }

        Action Statement()
        {
            List<string> named = columns = new List<string>();
            if (Accept("declare"))
            {
                string name = Next();
                if (name[0] != '@')
                {
                    pos--;
                    throw Syntax();
                }
                vars[name] = null;
                Type();
                return () => { };
            }
            if (Accept("select"))
            {
                string target = Peek().StartsWith("@") && Peek(1) == "=" ? Variable(Next()) : null;
                pos += target == null ? 0 : 1;
                Func<Table> query = Query();
                if (target == null)
                {
                    return () => session.Results.Add(query());
                }
                return () => query().Rows.ForEach(r => vars[target] = r[0]);
            }
            if (Accept("insert"))
            {
                Accept("into");
                string name = Name();
                List<string> into = new List<string>();
                Expect("(");
                do
                {
                    into.Add(Name());
                } while (Accept(","));
                Expect(")");
                List<Func<Table>> sources = new List<Func<Table>>();
                if (Accept("values") && Expect("("))
                {
                    sources.Add(Query());
                    Expect(")");
                }
                else
                {
                    do
                    {
                        Expect("select");
                        sources.Add(Query());
                    } while (Accept("union") && Expect("all"));
                }
                return () =>
                {
                    Table table = Find(name, into);
                    foreach (object[] values in sources.SelectMany(s => s().Rows))
                    {
                        object[] row = new object[table.Columns.Count];
                        for (int i = 0; i < into.Count; i++)
                        {
                            row[table.Col(into[i])] = values[i];
                        }
                        if (table.Identity >= 0)
                        {
                            row[table.Identity] = session.Identity = table.NextIdentity++;
                        }
                        table.Rows.Add(row);
                    }
                };
            }
            if (Accept("delete"))
            {
                Accept("from");
                string name = Name();
                Func<Table, object[], bool> where = Where();
                return () =>
                {
                    Table table = Find(name, named);
                    table.Rows.RemoveAll(r => where(table, r));
                };
            }
            if (Accept("if"))
            {
                bool not = Accept("not");
                Expect("exists");
                Expect("(");
                Expect("select");
                Func<Table> query = Query();
                Expect(")");
                Action then = Statement();
                return () =>
                {
                    if (query().Rows.Count > 0 != not)
                    {
                        then();
                    }
                };
            }
            if (Accept("begin"))
            {
                List<Action> block = Block("end");
                return () => block.ForEach(s => s());
            }
            if (Accept("create") && Expect("table"))
            {
                Table table = new Table { Name = Name() };
                Expect("(");
                do
                {
                    // A named constraint is skipped whole, so this stub enforces no constraint: a
                    // duplicate key or any other breach goes in, where SQL Server rejects the row.
                    if (Accept("constraint"))
                    {
                        // the key and its options, up to the next ',' or ')' outside brackets
                        for (int depth = 0; depth > 0 || Peek() != "," && Peek() != ")";)
                        {
                            string s = Next();
                            depth += s == "(" ? 1 : s == ")" ? -1 : 0;
                        }
                        continue;
                    }
                    table.Columns.Add(Name());
                    Type();
                    if (Accept("identity"))
                    {
                        Expect("(");
                        // The seed and increment are read past unused, so this stub numbers every
                        // identity column 1, 2, 3 and so on, unlike SQL Server, which starts at
                        // the seed and steps by the increment.
                        Next();
                        Expect(",");
                        Next();
                        Expect(")");
                        table.Identity = table.Columns.Count - 1;
                    }
                    // NOT NULL is read but not kept, so inserting null into such a column succeeds
                    // here, where SQL Server fails with error 515.
                    Accept("not");
                    Accept("null");
                } while (Accept(","));
                Expect(")");
                if (Accept("on"))
                {
                    Name();
                }
                return () =>
                {
                    if (Db.ContainsKey(table.Name))
                    {
                        throw new SqlError(2714, "There is already an object named '" + table.Name + "' in the database.");
                    }
                    Db[table.Name] = table;
                };
            }
            if (Accept("alter") && Expect("table"))
            {
                string name = Name();
                Expect("add");
                string column = Name();
                Type();
                Accept("null");
                return () =>
                {
                    Table table = Find(name, named);
                    table.Columns = new List<string>(table.Columns) { column };
                    table.Rows = table.Rows.Select(r => r.Concat(new object[1]).ToArray()).ToList();
                };
            }
            throw Syntax();
        }

        /// <summary>
        /// The rest of a SELECT: its list (or *), then FROM, WHERE and ORDER BY, each optional.
        /// </summary>
        Func<Table> Query()
        {
            List<string> named = columns = new List<string>();
            List<string> names = new List<string>();
            List<Expr> list = new List<Expr>();
            bool all = Accept("*");
            while (!all)
            {
                int start = pos;
                list.Add(Expr());
                names.Add(IsName(Peek()) && !Reserved.Contains(" " + Peek().ToLowerInvariant() + " ") ? Name() : tokens[start].Trim('[', ']'));
                if (!Accept(","))
                {
                    break;
                }
            }
            string from = Accept("from") ? Name() : null;
            Func<Table, object[], bool> where = Where();
            // ORDER BY takes one column and sorts ascending only; a second column or DESC is a
            // syntax error in this stub, unlike SQL Server.
            string order = Accept("order") && Expect("by") ? Name() : null;
            return () =>
            {
                Table source = from == null ? new Table { Rows = { new object[0] } } : Find(from, named);
                IEnumerable<object[]> rows = source.Rows.Where(r => where(source, r));
                if (order != null)
                {
                    int i = source.Col(order);
                    rows = rows.OrderBy(r => r[i], Comparer<object>.Create(Compare));
                }
                return new Table
                {
                    Columns = all ? source.Columns : names,
                    Rows = rows.Select(r => all ? r : list.Select(e => e(source, r)).ToArray()).ToList()
                };
            };
        }

        /// <summary>
        /// WHERE col = value or col IN (values), joined by AND; true for every row when absent.
        /// </summary>
        Func<Table, object[], bool> Where()
        {
            Func<Table, object[], bool> where = (t, r) => true;
            if (!Accept("where"))
            {
                return where;
            }
            do
            {
                Func<Table, object[], bool> before = where;
                Expr left = Expr();
                List<Expr> right = new List<Expr>();
                if (Accept("in") && Expect("("))
                {
                    do
                    {
                        right.Add(Expr());
                    } while (Accept(","));
                    Expect(")");
                }
                else if (Expect("="))
                {
                    right.Add(Expr());
                }
                where = (t, r) => before(t, r) && right.Any(e => Equal(left(t, r), e(t, r)));
            } while (Accept("and"));
            return where;
        }

        /// <summary>
        /// Terms joined by +, which joins strings; null joined to anything is null.
        /// </summary>
        Expr Expr()
        {
            Expr expr = Term();
            while (Accept("+"))
            {
                Expr left = expr, right = Term();
                expr = (t, r) =>
                {
                    object a = left(t, r), b = right(t, r);
                    // This stub always joins as text, so 1 + 2 gives '12' here, where SQL Server
                    // adds the numbers to get 3 and turns a string beside a number into that
                    // number's type.
                    return a == null || b == null ? null : Text(a) + Text(b);
                };
            }
            return expr;
        }

        Expr Term()
        {
            string s = Next();
            if (s.Length > 1 && s[0] == '\'')
            {
                string text = s.Substring(1, s.Length - 2).Replace("''", "'");
                return (t, r) => text;
            }
            if (char.IsDigit(s[0]))
            {
                int number = int.Parse(s);
                return (t, r) => number;
            }
            if (s.Equals("@@identity", StringComparison.OrdinalIgnoreCase))
            {
                return (t, r) => session.Identity;
            }
            if (s[0] == '@')
            {
                Variable(s);
                return (t, r) => vars[s];
            }
            if (s.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                return (t, r) => null;
            }
            if (Accept("("))
            {
                string function = s.ToLowerInvariant();
                if (function == "convert")
                {
                    Type();
                    Expect(",");
                }
                Expr x = function == "getdate" ? null : Expr();
                Expect(")");
                switch (function)
                {
                    case "getdate":
                        return (t, r) => DateTime.Now;
                    case "convert":
                        // CONVERT gives text whatever type is named, unlike SQL Server, which
                        // converts the value to that type.
                        return (t, r) => x(t, r) == null ? null : Text(x(t, r));
                    case "object_id":
                        Table table;
                        return (t, r) => Db.TryGetValue(Text(x(t, r)), out table) ? (object)table.Id : null;
                }
                pos--;
                throw Syntax();
            }
            pos--;
            string column = Name();
            columns.Add(column);
            return (t, r) => r[t.Col(column)];
        }

        /// <summary>
        /// A type, with (n) or (max); the stand-in keeps values as they are given.
        /// </summary>
        void Type()
        {
            Name();
            if (Accept("("))
            {
                Next();
                Expect(")");
            }
        }

        /// <summary>
        /// A table or column name, plain or [bracketed], with any dbo. before it.
        /// </summary>
        string Name()
        {
            if (Peek(1) == ".")
            {
                pos += 2;
            }
            if (!IsName(Peek()))
            {
                throw Syntax();
            }
            return Next().Trim('[', ']');
        }

        string Variable(string name)
        {
            if (!vars.ContainsKey(name))
            {
                pos--;
                throw Syntax();
            }
            return name;
        }

        /// <summary>
        /// A table of the database, or sysobjects (id, name of each table) or syscolumns (id, name
        /// of each column); every column that the statement names must be in it.
        /// </summary>
        Table Find(string name, List<string> named)
        {
            Table table;
            bool objects = name.Equals("sysobjects", StringComparison.OrdinalIgnoreCase);
            if (objects || name.Equals("syscolumns", StringComparison.OrdinalIgnoreCase))
            {
                table = new Table { Columns = { "id", "name" } };
                foreach (Table t in Db.Values)
                {
                    // This stub's sysobjects lists only the database's tables and its syscolumns
                    // only their columns, each with just id and name, while SQL Server's views
                    // also hold system objects and many more columns.
                    table.Rows.AddRange(objects ? new[] { new object[] { t.Id, t.Name } } : t.Columns.Select(c => new object[] { t.Id, c }));
                }
            }
            else if (!Db.TryGetValue(name, out table))
            {
                throw new SqlError(208, "Invalid object name '" + name + "'.");
            }
            named.ForEach(c => table.Col(c));
            return table;
        }

        static bool IsName(string s)
        {
            return s != "" && (char.IsLetter(s[0]) || s[0] == '_' || s[0] == '[');
        }

        string Peek(int ahead = 0)
        {
            return pos + ahead < tokens.Count ? tokens[pos + ahead] : "";
        }

        string Next()
        {
            if (pos == tokens.Count)
            {
                throw Syntax();
            }
            return tokens[pos++];
        }

        bool Accept(string word)
        {
            if (!Peek().Equals(word, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            pos++;
            return true;
        }

        bool Expect(string word)
        {
            if (!Accept(word))
            {
                throw Syntax();
            }
            return true;
        }

        SqlError Syntax()
        {
            return new SqlError(102, "Incorrect syntax near '" + tokens[Math.Min(pos, tokens.Count - 1)] + "'.");
        }

        static bool Equal(object a, object b)
        {
            // Values match by their text, ignoring case, so 1 = '01' is false here, where SQL
            // Server converts '01' to the int 1 and finds them equal.
            return a != null && b != null && Text(a).Equals(Text(b), StringComparison.OrdinalIgnoreCase);
        }

        static int Compare(object a, object b)
        {
            if (a is int && b is int)
            {
                return ((int)a).CompareTo((int)b);
            }
            return string.Compare(Text(a), Text(b), StringComparison.OrdinalIgnoreCase);
        }

        public static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
