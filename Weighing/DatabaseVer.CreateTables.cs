/*
 * Declares a fixed set of database tables in code. CreateTables builds a List<ColumnInfo> for one
 * table at a time and hands it, with a table name, to SystemDb.CreateTable or
 * BusinessDb.CreateTable. A single local variable, columns, is pointed at a new list before each
 * table, so every call receives only that table's definitions. Most names and descriptions come
 * from StringTable.Get with integer keys, and many keys are reused across tables, sometimes with a
 * different type or length. Two lists pass through AddExtendedColumns first, and a loop emits
 * twenty tables of one shape. SystemDb tables come first, then BusinessDb ones, with one more
 * SystemDb table near the end.
 */
using System.Collections.Generic;
using ArxOne.MrAdvice.Annotation;

namespace Weighing
{
    public partial class DatabaseVer
    {
        /// <summary>
        /// Runs straight through, with no branching except the printer-table loop and no error
        /// handling. Each table is defined inline and created at once, in source order. Nothing
        /// here catches exceptions, so a failure inside any CreateTable, StringTable.Get or
        /// AddExtendedColumns call leaves the method body at that point. Every table after it in
        /// this sequence is then not attempted in that run. Moving a block therefore changes which
        /// tables exist after an earlier one fails.
        /// </summary>
        [ExecutionPoint]
        private void CreateTables()
        {
            // The trace entry is written before the first list is built, so it is logged even when
            // the very first CreateTable call throws.
            LogHelper.Trace("DatabaseVer cxl");

            var columns = new List<ColumnInfo>();

            // This is the first SystemDb table, named by a literal rather than a StringTable key.
            // Its F_Id key is NVarchar with Length 50 and AutoIncrement false, unlike the integer
            // keys later in this method that set AutoIncrement true, so nothing in this definition
            // generates key values. The last two entries, name keys -715209918 and -715176568 at
            // Length 100 with their descriptions, are repeated unchanged in the
            // sys_history_account list below. A change to one list is not carried over to the
            // other.
            columns = new List<ColumnInfo>(){
                new ColumnInfo() {ColumnName = "F_Id",ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206759),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715206805)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206790),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715206794)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209918),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715214785)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176568),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715206847)},
            };
            // This table is created in SystemDb, as are the next six. The first BusinessDb table
            // is the first one created by the printer loop further down.
            SystemDb.CreateTable("sys_account",columns);

            // The list holds a single entry, an Integer F_Id with IsPk and AutoIncrement both set,
            // so CreateTable receives exactly one column definition for this table.
            columns = new List<ColumnInfo>(){
                new ColumnInfo() {ColumnName = "F_Id",ColumnType = ColumnType.Integer, Length = 50,IsPk = true ,AutoIncrement = true},
            };
            SystemDb.CreateTable("sys_account_old",columns);

            // This list has ten columns, and none of them sets a Description. It holds an
            // auto-incrementing integer F_Id, three NVarchar columns at Length 50, five Integer
            // columns with no Length, and one NVarchar at Length 255. Key -715206878, the second
            // entry, is also the first column of the two-column BusinessDb table built much later,
            // where it is NVarchar with no Length at all. The two definitions are therefore
            // independent objects with different settings.
            columns = new List<ColumnInfo>(){
                new ColumnInfo() {ColumnName = "F_Id",ColumnType = ColumnType.Integer, Length = 50,IsPk = true ,AutoIncrement = true},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206878),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206862),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206910),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206894),ColumnType = ColumnType.Integer},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206943),ColumnType = ColumnType.Integer},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206921),ColumnType = ColumnType.Integer},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206952),ColumnType = ColumnType.Integer},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206996),ColumnType = ColumnType.Integer},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206977),ColumnType = ColumnType.NVarchar, Length = 255},
            };
            // This table's name is looked up through StringTable.Get rather than written as a
            // literal, as for most tables below. The name actually used is whatever that call
            // returns for the key.
            SystemDb.CreateTable(StringTable.Get(-715207038),columns);

            // This list has five columns, shaped like sys_account: a text F_Id key that is not
            // auto-incremented, followed by four NVarchar columns at Length 100. It shares the
            // name and description keys -715209918/-715214785 and -715176568/-715206847 with
            // sys_account, at the same Length 100. Its other two data columns use name keys
            // -715207024 and -715207053, which occur only here.
            columns = new List<ColumnInfo>(){
                new ColumnInfo() {ColumnName = "F_Id",ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207024),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715207072)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209918),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715214785)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176568),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715206847)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207053),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715207102)},
            };
            // This is the last of the three literal SystemDb names. After this call, every
            // remaining table name comes from a StringTable key, except the twenty built by the
            // printer loop.
            SystemDb.CreateTable("sys_history_account",columns);

            // This list has ten columns: an integer F_Id with no Length and AutoIncrement true,
            // seven NVarchar columns at Length 50, one Integer, and a final NVarchar. The last one
            // uses name key -715176568 with description -715206847, the pair that sys_account and
            // sys_history_account declare at Length 100. Here it is Length 50, so each table's
            // width comes only from its own list. Key -715209219, the fourth data column,
            // reappears in four BusinessDb tables further on.
            columns = new List<ColumnInfo>(){
                new ColumnInfo() {ColumnName = "F_Id",ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207127),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715207112)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207113),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715207162)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207151),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208218)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209219),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208207)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208254),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208238)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208275),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208263)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208268),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208316)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208297),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715208351)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176568),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206847)},
            };
            SystemDb.CreateTable(StringTable.Get(-715212638), columns);

            // This list has sixteen columns. Its key column is named through StringTable key
            // -715208324 rather than the literal F_Id, and here it is an auto-incrementing
            // Integer. The same key names a text, non-incrementing key in four other tables below,
            // so the column name alone does not fix its type. The other fifteen entries mix
            // Integer and NVarchar columns, with text lengths from 50 up to 4000 on the two
            // widest, keys -715208610 and -715207762.
            columns = new List<ColumnInfo>(){
                new ColumnInfo() {ColumnName = StringTable.Get(-715208324),ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208373),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208354)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209068),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715208407)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208392),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208438)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208447),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208420)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208465),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715208455)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208460),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715208505)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208494),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715208541)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208526),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208574)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208551),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208594)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208581),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715208631)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208610),ColumnType = ColumnType.NVarchar, Length = 4000,Description = StringTable.Get(-715208670)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208653),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715208703)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208682),ColumnType = ColumnType.NVarchar, Length = 400,Description = StringTable.Get(-715207686)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207733),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715207719)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207762),ColumnType = ColumnType.NVarchar, Length = 4000,Description = StringTable.Get(-715207758)},
            };
            // Apart from the key-column name -715208324, none of this table's column name keys
            // occurs in any other list in the method. Edits here stay local to this table.
            SystemDb.CreateTable(StringTable.Get(-715213998), columns);

            // This list has twenty column definitions, keyed again by -715208324, this time as
            // NVarchar at Length 50 without auto-increment. It holds the only NotNull = true in
            // the method, on the Byte column -715207891. Every other column either leaves NotNull
            // unassigned or, in one later SystemDb table, sets it false explicitly. The list mixes
            // Integer, Byte and NVarchar columns, and the text lengths, where set, are 50, 100,
            // 200 and 500.
            columns = new List<ColumnInfo>(){
                new ColumnInfo() {ColumnName = StringTable.Get(-715208324),ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207805),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715207789)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207838),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715207821)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207870),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715207854)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207891),ColumnType = ColumnType.Byte,NotNull = true,Description = StringTable.Get(-715207885)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207934),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715207918)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207955),ColumnType = ColumnType.NVarchar,DefaultValue = 50,Description = StringTable.Get(-715207938)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207997),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715207984)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208029),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715208016)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208057),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715208085)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208072),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715208119)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208098),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715208147)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715208142),ColumnType = ColumnType.NVarchar, Length = 500,Description = StringTable.Get(-715208168)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205141),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715205125)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205131),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715205159)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205208),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715205186)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205239),ColumnType = ColumnType.NVarchar, Length = 500,Description = StringTable.Get(-715205219)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205268),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715205249)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205304),ColumnType = ColumnType.NVarchar, Length = 100,Description = StringTable.Get(-715205286)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205291),ColumnType = ColumnType.NVarchar, Length = 500,Description = StringTable.Get(-715205339)},
            };
            // AddExtendedColumns receives the twenty definitions built above, and its return value
            // replaces columns. CreateTable on the next line therefore gets exactly what that
            // helper hands back, not necessarily the list as built here. The same helper is
            // applied once more, to one BusinessDb table further down; every other list goes to
            // CreateTable as written.
            columns = AddExtendedColumns(columns);
            SystemDb.CreateTable(StringTable.Get(-715205324), columns);

            // This loop creates twenty BusinessDb tables, one for each value of i from 1 to 20
            // inclusive. All twenty share one shape built by the inner loop, so a change to that
            // template changes every one of them at once.
            for (int i = 1; i <= 20; i++)
            {
                // A new list is created on every pass of i. CreateTable gets the list object
                // itself, so reusing one list would let the inner loop keep appending to the
                // previous table's columns. On the second pass the list would already hold 21
                // entries and would grow to 41 before the call. Each later table would then be 20
                // columns wider than the one before.
                columns = new List<ColumnInfo>()
                {
                    new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                };
                // The inner loop runs j from 1 to 20 and appends one NVarchar column of Length 50
                // per step, named from j. Each table therefore ends with 21 columns: the
                // auto-incrementing integer F_Id, then F_Msg1 through F_Msg20. For example, j = 7
                // adds F_Msg7 with description 备注7, so the name and the description carry the same
                // number.
                for (int j = 1; j <= 20; j++)
                {
                    columns.Add(new ColumnInfo() { ColumnName = $"F_Msg{j}", ColumnType = ColumnType.NVarchar, Length = 50, Description = $"备注{j}" });
                }
                // The table name is built from i, so i = 1 yields sys_printer_msg1 and i = 20
                // yields sys_printer_msg20. From here on, every table goes to BusinessDb except
                // one SystemDb table near the end.
                BusinessDb.CreateTable($"sys_printer_msg{i}", columns);
            }

            // This four-column list and the next are built identically, entry for entry. Each has
            // a text F_Id key that is not auto-incremented, followed by three NVarchar columns at
            // Length 50 with name keys -715205356, -715205388 and -715205421. Only the table-name
            // keys differ: -715214219 here and -715205472 next. The two tables start with the same
            // layout but are defined separately, so editing one list does not change the other.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205356),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205403)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205388),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205434)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205421),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206847)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715214219), columns);

            // These are the same four definitions as the preceding list, rebuilt as new ColumnInfo
            // objects. The two tables' definitions share no instances.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205356),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205403)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205388),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205434)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205421),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206847)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715205472), columns);

            // This list differs from the two above only in its second column, which uses name key
            // -715205453 and description key -715205502 instead of -715205356 and -715205403. The
            // trailing pair, -715205388 and -715205421, is repeated in the two five-column tables
            // built a little further on. Name -715205421 alone also reappears in the twenty-column
            // table near the end, with another description.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205453),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205502)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205388),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205434)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205421),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206847)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715205475), columns);

            // This list has ten columns, and none has a Description. The key is named by
            // StringTable key -715137977 rather than F_Id, is NVarchar at Length 50 and is not
            // auto-incremented; the same key is the primary key of two more tables near the end.
            // Five Decimal columns each carry Length 18 with Precision 3. Every Decimal in this
            // method uses Length 18, and only Precision varies, between 2, 3 and 6. A single Byte
            // column closes the list.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715137977), ColumnType = ColumnType.NVarchar, Length = 50, IsPk = true, AutoIncrement = false },
                new ColumnInfo() {ColumnName = StringTable.Get(-715148016),ColumnType = ColumnType.NVarchar, Length = 50 },
                new ColumnInfo() {ColumnName = StringTable.Get(-715205528),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205512),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205557),ColumnType = ColumnType.Decimal, Length = 18,Precision=3},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205543),ColumnType = ColumnType.Decimal, Length = 18,Precision=3},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205547),ColumnType = ColumnType.Decimal, Length = 18,Precision=3},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205594),ColumnType = ColumnType.Decimal, Length = 18,Precision=3},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205581),ColumnType = ColumnType.Decimal, Length = 18,Precision=3},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205618),ColumnType = ColumnType.Byte},
            };
            BusinessDb.CreateTable(StringTable.Get(-715205604), columns);

            // This list has five columns and no descriptions: an auto-incrementing integer F_Id,
            // one NVarchar at Length 50, one Integer, one Byte, and one NVarchar at Length 255.
            // None of its name keys occurs in any other list here, so its layout depends on
            // nothing else in the method.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204637),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204683),ColumnType = ColumnType.Integer},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204718),ColumnType = ColumnType.Byte},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204741),ColumnType = ColumnType.NVarchar, Length = 255},
            };
            BusinessDb.CreateTable(StringTable.Get(-715204791), columns);

            // This list has fourteen columns behind a text F_Id key. The first data column, key
            // -715139194, is an Integer with DefaultValue 1, and two columns use ColumnType.Long,
            // the only Long columns in the method. Only three entries carry a Description: keys
            // -715207368, -715207416 and -715207393. Of these, -715207416 is the one NVarchar in
            // the method limited to Length 20. Key -715148016, the fourth data column, is also an
            // ordinary column of the ten-column decimal table above and the primary key of the
            // last table.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false},
                new ColumnInfo() {ColumnName = StringTable.Get(-715139194),ColumnType = ColumnType.Integer,DefaultValue = 1},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204773),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204823),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715148016),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715140585),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204807),ColumnType = ColumnType.Long},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207368),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204855)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207416),ColumnType = ColumnType.NVarchar, Length = 20,Description = StringTable.Get(-715204836)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715207393),ColumnType = ColumnType.Long,Description = StringTable.Get(-715204887)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204868),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176369),ColumnType = ColumnType.Byte},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204915),ColumnType = ColumnType.NVarchar, Length = 255},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204910),ColumnType = ColumnType.Byte},
            };
            BusinessDb.CreateTable(StringTable.Get(-715207383), columns);

            // This list has five columns and no descriptions: an auto-incrementing integer F_Id,
            // an Integer, one NVarchar at Length 50, and two more Integer columns. None of its
            // name keys is used in any other list, so it can be edited without touching another
            // table.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer, Length = 50,IsPk = true ,AutoIncrement = true},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204959),ColumnType = ColumnType.Integer},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204941),ColumnType = ColumnType.NVarchar, Length = 50},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204977),ColumnType = ColumnType.Integer},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204974),ColumnType = ColumnType.Integer},
            };
            BusinessDb.CreateTable(StringTable.Get(-715205023), columns);

            // This list and the next share four of their five entries. The shared entries are the
            // text F_Id key, name key -715205046 with description -715205049, and the trailing
            // pair -715205388 and -715205421 already seen in the three four-column tables above.
            // The two lists differ only in the third column: -715205034 here and -715205119 in the
            // next list.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205046),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205049)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205034),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205087)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205388),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205434)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205421),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206847)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715205072), columns);

            // This list is built separately even though it differs from the previous one only in
            // its third column. Its table-name key, -715206163, is the other difference.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205046),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205049)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205119),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205102)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205388),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205434)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205421),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206847)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715206163), columns);

            // This list has fifteen columns: an auto-incrementing integer F_Id and fourteen
            // NVarchar columns at Length 50. Each of the fourteen looks up its Description with
            // the same key as its name. The same fifteen definitions open, in the same order, the
            // thirty-four-column table built later, which then adds nineteen more. The first five
            // name keys also appear in a thirteen-column table further down, with different
            // description keys.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715141544),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715141544)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715190273),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715190273)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206148),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206148)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715141553),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715141553)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206199),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206199)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206182),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206182)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206185),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206185)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206240),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206240)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715130823),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715130823)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206211),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206211)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206257),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206257)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206247),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206247)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206293),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206293)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206299),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206299)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715212164), columns);

            // This list has eleven columns. After the integer key come two NVarchar columns,
            // -715209463 and -715209296, and one Decimal at Length 18 and Precision 2, -715209442.
            // Seven NVarchar columns then follow, each described by its own name key. Those seven,
            // starting with -715206354 and ending with -715206426, are repeated in the large
            // 81-column table later. The next list carries the first six of them but not
            // -715206426.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209463),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206281)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209296),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206336)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209442),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715206317)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206354),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206354)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206342),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206342)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206346),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206346)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206398),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206398)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206370),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206370)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206422),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206422)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206426),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206426)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715206414), columns);

            // This list opens the same way as the previous one but has two Decimal columns at
            // Precision 2. Key -715189184 comes first, then -715209442, which here takes
            // description key -715206448 instead of the -715206317 used in the previous table. It
            // ends with six of the seven self-described NVarchar columns, dropping -715206426, so
            // both tables have eleven columns.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209463),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206281)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209296),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206336)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715189184),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715206463)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209442),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715206448)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206354),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206354)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206342),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206342)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206346),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206346)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206398),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206398)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206370),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206370)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206422),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206422)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715212253), columns);

            // This list has nine columns. It opens with -715209219 described by -715206493, which
            // it shares with the next two lists. The body then alternates NVarchar and Byte
            // columns, with -715206468 at Length 500. It closes with Byte -715206649 described by
            // -715206636 and NVarchar -715205657 described by -715205644. That closing pair also
            // ends the next list and appears, followed by a Boolean, in the seven-column list
            // after it.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209219),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206493)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206468),ColumnType = ColumnType.NVarchar, Length = 500,Description = StringTable.Get(-715206526)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206503),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715206547)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206530),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206584)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206565),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715206613)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206598),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206646)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206649),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715206636)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205657),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205644)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715205695), columns);

            // This list has eleven columns. Like the previous list, it opens with -715209219
            // described by -715206493 and closes with the same Byte and NVarchar pair. In between
            // it alternates NVarchar and Byte columns and includes -715209918 at Length 200 with
            // description -715214785. That name is declared at Length 100 in sys_account and at
            // Length 150 in a later table.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209219),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206493)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205676),ColumnType = ColumnType.NVarchar, Length = 500,Description = StringTable.Get(-715205723)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205708),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206336)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205733),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715205739)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205788),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715142758)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205772),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715205817)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205806),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205843)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209918),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715214785)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206649),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715206636)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205657),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205644)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715205828), columns);

            // This list has seven columns. Key -715206468 is NVarchar at Length 50 here but Length
            // 500 in the nine-column list above, so the same column name has a different width
            // depending on the table. The Byte and NVarchar pair from the two lists above is
            // followed by a Boolean, key -715210754, one of three Boolean columns in the method.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209219),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206493)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205883),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715205912)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206468),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206526)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206649),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715206636)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205657),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205644)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715210754),ColumnType = ColumnType.Boolean,Description = StringTable.Get(-715205893)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715209261), columns);

            // This list has nine columns. The key, named by -715141547, is an auto-incrementing
            // Integer. It is followed by eight Decimal columns, each at Length 18 and Precision 6,
            // the only Precision 6 columns in the method. The same key -715141547 reappears as an
            // ordinary NVarchar column at Length 50 in a ten-column table further down, so its
            // type there is set independently.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715141547), ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205942),ColumnType = ColumnType.Decimal, Length = 18,Precision=6,Description = StringTable.Get(-715205945)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205936),ColumnType = ColumnType.Decimal, Length = 18,Precision=6,Description = StringTable.Get(-715205971)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205954),ColumnType = ColumnType.Decimal, Length = 18,Precision=6,Description = StringTable.Get(-715206005)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206012),ColumnType = ColumnType.Decimal, Length = 18,Precision=6,Description = StringTable.Get(-715205999)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206046),ColumnType = ColumnType.Decimal, Length = 18,Precision=6,Description = StringTable.Get(-715206017)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206072),ColumnType = ColumnType.Decimal, Length = 18,Precision=6,Description = StringTable.Get(-715206075)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206058),ColumnType = ColumnType.Decimal, Length = 18,Precision=6,Description = StringTable.Get(-715206109)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206084),ColumnType = ColumnType.Decimal, Length = 18,Precision=6,Description = StringTable.Get(-715206135)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715141593), columns);

            // This list has four columns: the integer F_Id, two NVarchar columns at Length 50, and
            // a Boolean, key -715203088. Its description key -715203123 is also the description of
            // three Integer columns with DefaultValue 0 in the next, much larger list.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209219),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206118)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206121),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203097)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203088),ColumnType = ColumnType.Boolean,Description = StringTable.Get(-715203123)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715210622), columns);

            // This is the widest table in the method, with 81 columns. Its F_Id key is NVarchar
            // with no Length and no auto-increment. The definitions fall into runs: eleven
            // NVarchar columns at Length 50, ten Decimal columns at Length 18 and Precision 3,
            // twelve more NVarchar columns, an Integer with DefaultValue 0, and four DateTime
            // columns. Next come the seven self-described columns shared with the two Precision 2
            // tables above and fourteen more self-described NVarchar columns. The list ends with a
            // tail that mixes Integer, NVarchar and one Decimal.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203112),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206118)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203156),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203146)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203199),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203183)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203232),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203210)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203263),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203097)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203242),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203242)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715190217),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203289)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203274),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203322)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203311),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203359)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203344),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203390)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203367),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203411)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203400),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715135723)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203441),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715135742)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203427),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715203486)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203463),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715203520)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203489),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715203549)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715147608),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715203522)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203531),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715203583)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203556),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715202590)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202563),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715202612)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202597),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715202654)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202627),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202682)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202665),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202693)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202744),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202735)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202784),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202808)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202789),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202845)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202826),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202855)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202900),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202934)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202913),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202950)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202993),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202989)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203038),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203024)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203059),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203053)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715210502),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715214785)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204126),ColumnType = ColumnType.Integer,DefaultValue = 0,Description = StringTable.Get(-715204108)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204153),ColumnType = ColumnType.DateTime,Description = StringTable.Get(-715204137)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204188),ColumnType = ColumnType.DateTime,Description = StringTable.Get(-715204171)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204198),ColumnType = ColumnType.DateTime,Description = StringTable.Get(-715204245)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204232),ColumnType = ColumnType.DateTime,Description = StringTable.Get(-715204286)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204269),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204319)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206354),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206354)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206342),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206342)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206346),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206346)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206398),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206398)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206370),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206370)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206422),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206422)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206426),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206426)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204304),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204304)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204340),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204340)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204328),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204328)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204331),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204331)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204378),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204378)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204365),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204365)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204404),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204404)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204391),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204391)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204438),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204438)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204441),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204441)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204432),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204432)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204467),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204467)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204450),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204450)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204501),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204501)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204508),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204536)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204517),ColumnType = ColumnType.Integer,DefaultValue = 0,Description = StringTable.Get(-715203123)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204561),ColumnType = ColumnType.Integer,DefaultValue = 0,Description = StringTable.Get(-715203123)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204560),ColumnType = ColumnType.Integer,DefaultValue = 0,Description = StringTable.Get(-715203123)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204603),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203605)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203590),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715203634)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203619),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715203619)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203676),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203664)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203697),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206118)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203694),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203741)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203726),ColumnType = ColumnType.Integer,DefaultValue = 0,Description = StringTable.Get(-715203726)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203770),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203770)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203759),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205723)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203801),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205739)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203786),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715203813)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203862),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203862)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203847),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203895)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203878),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203923)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203918),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715203961)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203948),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715203993)},
            };
            // Five of these 81 columns set DefaultValue 0, all of them Integer columns, and no
            // other default appears in this table. Key -715210502 with description -715214785
            // closes the second NVarchar run and is repeated as the last column of the
            // thirteen-column table below.
            BusinessDb.CreateTable(StringTable.Get(-715203978), columns);

            // This list has two NVarchar columns and nothing else. Neither sets IsPk or Length, so
            // this is the one table in the method created without a key column, and both widths
            // are left at whatever ColumnInfo holds when Length is unassigned. Key -715206878 is
            // also the second column of the ten-column table created third in SystemDb, where it
            // has Length 50.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715206878),ColumnType = ColumnType.NVarchar,Description = StringTable.Get(-715204010)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715210694),ColumnType = ColumnType.NVarchar,Description = StringTable.Get(-715204051)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715210744), columns);

            // This list has twenty-three columns behind a text F_Id key. Eleven Decimal columns at
            // Length 18 and Precision 2 fill the middle, and eight columns set Description to
            // string.Empty instead of using a StringTable key. Key -715176568 is a Byte here,
            // described by -715206636. The same name is NVarchar in sys_account,
            // sys_history_account and the SystemDb table created after them, so its type comes
            // from each table's own list.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204036),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206493)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715204096),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715204068)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176619),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715205912)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176644),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715201045)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176695),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715203583)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201050),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = string.Empty},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201080),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715148191)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201070),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = StringTable.Get(-715205912)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201094),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = string.Empty},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201098),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = string.Empty},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201127),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = string.Empty},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201182),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = string.Empty},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201205),ColumnType = ColumnType.Decimal, Length = 18,Precision=2,Description = string.Empty},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176568),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715206636)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201189),ColumnType = ColumnType.NVarchar, Length = 50,Description = string.Empty},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201239),ColumnType = ColumnType.NVarchar, Length = 50,Description = string.Empty},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176637),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201220)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201267),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201261)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201310),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203605)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715137776),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201293)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715176517),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715201342)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201315),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715201376)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715210474), columns);

            // This list has thirteen columns, with a text F_Id that has no Length. Five data
            // columns reuse the first five self-described keys of the fifteen-column table above,
            // in that list's order, but give them their own description keys. Widths vary more
            // than usual here: two NVarchar columns at Length 75 and two at Length 25. Keys
            // -715201474 and -715201509 reappear in the twenty-column table below as NVarchar at
            // Lengths 25 and 50. Here they are a Byte and an NVarchar at 75.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.NVarchar,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715203112),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206493)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206121),ColumnType = ColumnType.NVarchar, Length = 75,Description = StringTable.Get(-715201357)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201394),ColumnType = ColumnType.NVarchar, Length = 25,Description = StringTable.Get(-715201384)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201385),ColumnType = ColumnType.NVarchar, Length = 25,Description = StringTable.Get(-715201438)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715141544),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201415)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715190273),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201462)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206148),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201465)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715141553),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201456)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206199),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201491)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201474),ColumnType = ColumnType.Byte, Length = 75,Description = StringTable.Get(-715201528)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201509),ColumnType = ColumnType.NVarchar, Length = 75,Description = StringTable.Get(-715200533)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715210502),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715214785)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715200540), columns);

            // This list has eight columns, keyed by -715208324 as NVarchar at Length 50. Two text
            // columns are much wider than the rest: -715200635 at Length 1000 and -715200674 at
            // Length 8000, the largest Length in the method. The last two entries are Byte columns
            // described by -715203605 and -715203053, and other tables reuse both of those keys as
            // descriptions.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715208324), ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200521),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715200576)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200605),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715200588)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200635),ColumnType = ColumnType.NVarchar, Length = 1000,Description = StringTable.Get(-715200662)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200667),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715200651)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200674),ColumnType = ColumnType.NVarchar, Length = 8000,Description = StringTable.Get(-715200734)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200707),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715203605)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200768),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715203053)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715200745), columns);

            // This list has ten columns, with an auto-incrementing Integer key named by
            // -715147199. Several names here recur elsewhere with different types. Key -715141547,
            // the Integer key of the Precision 6 table, is NVarchar 50 here. Key -715206649, a
            // Byte in three earlier tables, is NVarchar at Length 500 here. The list ends with
            // three Byte columns and an Integer with DefaultValue 0.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715147199), ColumnType = ColumnType.Integer,IsPk = true,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715159525),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715200796)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715141547),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715205739)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205788),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715200781)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205657),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715200830)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206649),ColumnType = ColumnType.NVarchar, Length = 500,Description = StringTable.Get(-715200803)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200852),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715203024)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200835),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715203053)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200894),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715200894)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200867),ColumnType = ColumnType.Integer,DefaultValue = 0,Description = StringTable.Get(-715200925)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715200934), columns);

            // This list has twenty columns behind an auto-incrementing integer F_Id. Key
            // -715202132 is the only Decimal in the method given a DefaultValue (0), at Length 18
            // and Precision 3. Text widths are 25 or 50, except the last column, -715209918, at
            // Length 150. Key -715205421 here takes description -715203053. In the small four- and
            // five-column tables above, the same name is described by -715206847.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715200978),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715200961)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206121),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203097)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201014),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203359)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205788),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715200994)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202071),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203411)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202056),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202102)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209128),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203289)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202105),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715202095)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202132),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,DefaultValue = 0,Description = StringTable.Get(-715135742)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202115),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202176)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202157),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202201)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202186),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202233)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202218),ColumnType = ColumnType.NVarchar, Length = 25,Description = StringTable.Get(-715202269)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202242),ColumnType = ColumnType.NVarchar, Length = 25,Description = StringTable.Get(-715202102)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201474),ColumnType = ColumnType.NVarchar, Length = 25,Description = StringTable.Get(-715200533)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201509),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201528)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202295),ColumnType = ColumnType.NVarchar, Length = 25,Description = StringTable.Get(-715203024)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205421),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203053)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715209918),ColumnType = ColumnType.NVarchar, Length = 150,Description = StringTable.Get(-715214785)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715202276), columns);

            // This list has thirty-four columns. The first fifteen entries repeat the
            // fifteen-column table above exactly, F_Id included. Sixteen more self-described
            // NVarchar columns at Length 50 follow. The list closes with a Boolean that sets
            // Length 1, an NVarchar and a Byte, each again described by its own name key. Editing
            // the shared leading entries in one list does not update the other.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = "F_Id", ColumnType = ColumnType.Integer,IsPk = true ,AutoIncrement = true,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715141544),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715141544)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715190273),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715190273)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206148),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206148)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715141553),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715141553)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206199),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206199)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206182),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206182)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206185),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206185)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206240),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206240)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715130823),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715130823)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206211),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206211)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206257),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206257)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206247),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206247)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206293),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206293)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715206299),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206299)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202322),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202322)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202312),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202312)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202358),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202358)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202364),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202364)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202346),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202346)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202400),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202400)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202382),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202382)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202420),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202420)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202402),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202402)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202456),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202456)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202438),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202438)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202444),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202444)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202490),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202490)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202480),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202480)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202526),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202526)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202500),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202500)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202546),ColumnType = ColumnType.Boolean, Length = 1,Description = StringTable.Get(-715202546)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202533),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715202533)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202540),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715202540)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715201563), columns);

            // This list has seven columns, keyed by -715208324 as NVarchar 50. The six NVarchar
            // columns at Length 50 that follow use name keys found only in this list.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715208324), ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201591),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201570)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201617),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201604)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201649),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201636)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201681),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201668)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201713),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201700)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201745),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201731)},
            };
            // As with the twenty-column SystemDb list earlier, AddExtendedColumns gets these seven
            // definitions, and CreateTable receives whatever it returns. This is the one
            // BusinessDb table that goes through that helper.
            columns = AddExtendedColumns(columns);
            BusinessDb.CreateTable(StringTable.Get(-715209781), columns);

            // This list has six columns. Two Integer columns set NotNull = false explicitly:
            // -715214714 with DefaultValue 99 and -715201796 with DefaultValue 1. These are the
            // only explicit NotNull false values in the method. The text column -715214804 at
            // Length 200 is described by -715214785, the description key shared by several other
            // tables' columns.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715208324), ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201780),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715200796)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201767),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201814)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715214714),ColumnType = ColumnType.Integer,NotNull = false,DefaultValue = 99,Description = StringTable.Get(-715201823)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201796),ColumnType = ColumnType.Integer,NotNull = false,DefaultValue = 1,Description = StringTable.Get(-715201841)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715214804),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715214785)},
            };
            // This is the last SystemDb table. It is created after every BusinessDb table above it
            // and before the three BusinessDb tables that follow.
            SystemDb.CreateTable(StringTable.Get(-715201826), columns);

            // This list has eleven columns, keyed by -715137977, the same text key as the
            // ten-column decimal table and the next list. Key -715188855 is a DateTime column that
            // also appears in the next list. Two Integer columns default to 0, and four Byte
            // columns are spread through the list. Its last three entries, -715202041, -715202032
            // and -715146188 with their descriptions, match the last three of the next list
            // exactly.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715137977), ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201888),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715201867)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715188839),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715201916)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715188855),ColumnType = ColumnType.DateTime,Description = StringTable.Get(-715201897)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201948),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715201932),DefaultValue = 0},
                new ColumnInfo() {ColumnName = StringTable.Get(-715201977),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715201961)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202010),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715201996),DefaultValue = 0},
                new ColumnInfo() {ColumnName = StringTable.Get(-715146194),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715203605)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202041),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715214785)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202032),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203024)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715146188),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715203053)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715199006), columns);

            // This list has eleven columns. It shares the key, the DateTime -715188855 and the
            // closing three entries with the previous list. In between sit two NVarchar columns at
            // Length 50 and four Decimal columns at Length 18 and Precision 3.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715137977), ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715188855),ColumnType = ColumnType.DateTime,Description = StringTable.Get(-715201897)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715198980),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715199028)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199009),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715206336)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199057),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715199043)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199104),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715199085)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199130),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715199116)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715188929),ColumnType = ColumnType.Decimal, Length = 18,Precision=3,Description = StringTable.Get(-715199141)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202041),ColumnType = ColumnType.NVarchar, Length = 200,Description = StringTable.Get(-715214785)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715202032),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715203024)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715146188),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715203053)},
            };
            BusinessDb.CreateTable(StringTable.Get(-715199186), columns);

            // This list has ten columns, with -715148016 as the text primary key. The same name is
            // an ordinary NVarchar column in two BusinessDb tables above. Two NVarchar columns
            // lead, followed by three Integer and two Byte columns. Key -715205512, also a column
            // of the ten-column decimal table, is reused here with its own description key,
            // -715198476.
            columns = new List<ColumnInfo>()
            {
                new ColumnInfo() {ColumnName = StringTable.Get(-715148016), ColumnType = ColumnType.NVarchar, Length = 50,IsPk = true ,AutoIncrement = false,Description = "主键"},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199172),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715199219)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199204),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715199252)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199237),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715199286)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199351),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715199336)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199381),ColumnType = ColumnType.Integer,Description = StringTable.Get(-715199365)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199452),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715199436)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715199457),ColumnType = ColumnType.Byte,Description = StringTable.Get(-715198481)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715205512),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715198476)},
                new ColumnInfo() {ColumnName = StringTable.Get(-715198525),ColumnType = ColumnType.NVarchar, Length = 50,Description = StringTable.Get(-715198509)},
            };
            // This is the final call, so any table added after it would be created last in each
            // run. A failure in any earlier call also stops this table from being reached.
            BusinessDb.CreateTable(StringTable.Get(-715198558), columns);
        }
    }
}
