/*
 * Registers the weighing database's column upgrades and default configuration rows, then applies
 * them in a single pass. cxk fills two lists of TableStruct column definitions, cxc and cxd. Near
 * the end it sorts each list by VerDate and passes it, with a version date read beforehand, to
 * AddColumn on cxa or cxb. The largest VerDate in each list is then written back as that list's
 * new version. Between these steps, version-gated blocks seed serial ports, network ports, MQTT
 * devices, meter models and display fields. Each block compares a stored date for its key against
 * the threshold in cxf, inserts only the rows that are missing, and then records the threshold.
 */
using ArxOne.MrAdvice.Advice;
using ArxOne.MrAdvice.Annotation;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime;
using System.Windows.Forms;
using Weighing.BLL;
using Weighing.DB;
using Weighing.Entity;
using Weighing.Util;


namespace Weighing
{
    /// <summary>
    /// 数据库版本控制
    /// </summary>
    public partial class DatabaseVer
    {


        /// <summary>
        /// The order of steps matters. Every cxc entry must be added before cxc is sorted and
        /// applied, and every cxd entry before cxd is applied. An entry appended to a list after
        /// its AddColumn call would not reach the database in this run. The field cxf is shared by
        /// every gated block, so each block reassigns it before comparing, and a block that forgot
        /// to would test against the previous block's threshold.
        /// </summary>
        [ExecutionPoint]
        private void cxk()
        {
            // These cxc entries for one table are not in date order, and they do not need to be.
            // The whole list is sorted by VerDate just before it is applied, so new entries can be
            // appended anywhere in the method as long as it is before that sort.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2023, 9, 28), ColumnName = az.adi(-715214045), ColumnType = ColumnType.String, DefaultValue = az.adi(-715149101) });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2022, 11, 9), ColumnName = az.adi(-715214032), ColumnType = ColumnType.Int, DefaultValue = 1 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2025, 3, 13), ColumnName = az.adi(-715214080), ColumnType = ColumnType.Guid, DefaultValue = az.adi(-715186703) });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2025, 3, 13), ColumnName = az.adi(-715214064), ColumnType = ColumnType.Int, DefaultValue = 5 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2025, 4, 15), ColumnName = az.adi(-715214112), ColumnType = ColumnType.Int, Length = 1 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2025, 4, 16), ColumnName = az.adi(-715214091), ColumnType = ColumnType.String, Length = 2000 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2025, 7, 2), ColumnName = az.adi(-715214143), ColumnType = ColumnType.Int, DefaultValue = 4 });

            // These entries set no VerDate. VerDate is a non-nullable DateTime, which the later
            // Max and ToShortDateString calls require, so these entries keep its default value,
            // the earliest possible date. They sort to the front of the list and can never raise
            // the stored maximum version.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715214122), ColumnName = az.adi(-715214151), Length = 100 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715214122), ColumnName = az.adi(-715214156), Length = 255 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715214122), ColumnName = az.adi(-715159525), Length = 1000 });

            // cxd entries are applied through cxb with the version read from SystemSettingsBLL.
            // cxc entries go through cxa with the version read from weight_informationBLL. Placing
            // a column in the wrong list ties it to the other version key and the other database
            // object.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2025, 8, 18), ColumnName = az.adi(-715214206), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2025, 7, 29), ColumnName = az.adi(-715214191), ColumnType = ColumnType.Int, DefaultValue = 1 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2025, 6, 16), ColumnName = az.adi(-715214233), ColumnType = ColumnType.String });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715214219), VerDate = new DateTime(2025, 5, 20), ColumnName = az.adi(-715214242), ColumnType = ColumnType.String });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2024, 12, 11), ColumnName = az.adi(-715140873), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2024, 8, 17), ColumnName = az.adi(-715176366), ColumnType = ColumnType.Int });
            // Several entries use the same column name on different tables, here and a few lines
            // below. Each TableStruct describes one column of one table, so a column needed on two
            // tables takes two entries.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715187946), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715137977), ColumnType = ColumnType.Int });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715187946), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715214252), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715187946), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715211281), ColumnType = ColumnType.String, Length = 50 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715187946), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715140585), ColumnType = ColumnType.String, Length = 500 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715187946), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715211416), ColumnType = ColumnType.DateTime });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715137977), ColumnType = ColumnType.Int });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715211439), ColumnType = ColumnType.String, Length = 50 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211674), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715176323), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2020, 11, 23), ColumnName = az.adi(-715211700), ColumnType = ColumnType.String, Length = 50 });

            // First use of the shared threshold field. The block below runs only when the stored
            // date for its key is strictly earlier than this value.
            cxf = new DateTime(2020, 7, 9);
            #region 串口

            // Strict comparison. A stored date one day earlier than cxf runs the block, while a
            // stored date equal to cxf skips it. The same key is gated twice more below with later
            // thresholds. A database whose stored date is older than all three runs the three
            // blocks in sequence, and each block raises the stored date to its own threshold.
            if (BLL.SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715211731)) < cxf)
            {
                // The row is looked up by its fixed ID 10 before it is created. If the block runs
                // again, for example because the version update after it did not happen, an
                // existing port is left untouched and no second row is inserted.
                if (BLL.CommPortBLL.Instance.Get(a => a.ID == 10) == null)
                {
                    // The new port is created with Enble false, and only the fields set here are
                    // filled. Any other CommPortEntity fields keep whatever defaults the entity
                    // declares.
                    CommPortEntity ety = new CommPortEntity();
                    ety.ID = 10;
                    ety.DeviceID = az.adi(-715211716);
                    ety.PortName = az.adi(-715211761);
                    ety.Enble = false;
                    ety.ComName = az.adi(-715211771);
                    ety.ComBaudrate = az.adi(-715211760);
                    ety.ComDatabits = az.adi(-715134191);
                    ety.ComParity = az.adi(-715143140);
                    ety.ComStopbits = az.adi(-715142782);
                    // The ID is passed a second time as Save's second argument, matching ety.ID.
                    // The later serial-port blocks follow the same pattern with 11, 12 and 13.
                    BLL.CommPortBLL.Instance.Save(ety, 10);
                }
                // The version is recorded only after the insert. If Save throws, this line is not
                // reached, the stored date stays below cxf, and the next run repeats the block.
                // The existence check above keeps that repeat from doubling the row.
                BLL.SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715211731), cxf.ToShortDateString());
            }
            #endregion 串口

            #region 表
            // These entries set NotNull to false explicitly. Entries elsewhere that omit it carry
            // whatever TableStruct uses by default.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2024, 4, 8), ColumnName = az.adi(-715210754), ColumnType = ColumnType.Int, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2024, 4, 8), ColumnName = az.adi(-715210807), ColumnType = ColumnType.Int, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2024, 3, 17), ColumnName = az.adi(-715210788), ColumnType = ColumnType.String, Length = 50, DefaultValue = az.adi(-715210833), NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2020, 7, 13), ColumnName = az.adi(-715210843), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            // More cxd entries for one table, again listed out of date order. The sort before
            // applying them makes the listing order irrelevant.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2026, 2, 10), ColumnName = az.adi(-715210831), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2025, 11, 28), ColumnName = az.adi(-715210876), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2026, 8, 9), ColumnName = az.adi(-715210881), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2025, 11, 20), ColumnName = az.adi(-715210917), ColumnType = ColumnType.Int, DefaultValue = 0 });

            this.cxd.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2025, 11, 20), ColumnName = az.adi(-715210974), ColumnType = ColumnType.String });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2025, 9, 14), ColumnName = az.adi(-715210948), ColumnType = ColumnType.Int });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2024, 11, 23), ColumnName = az.adi(-715211018), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2024, 6, 4), ColumnName = az.adi(-715211106), ColumnType = ColumnType.DateTime });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2023, 3, 9), ColumnName = az.adi(-715211165), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2020, 7, 17), ColumnName = az.adi(-715211146), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2020, 7, 13), ColumnName = az.adi(-715211228), ColumnType = ColumnType.Boolean });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2020, 7, 13), ColumnName = az.adi(-715211209), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2020, 10, 31), ColumnName = az.adi(-715139978), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2020, 11, 3), ColumnName = az.adi(-715211242), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            // The argument used as a table name in these entries is the same one passed to
            // GetLocalVer as the version key for the serial-port blocks.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211731), VerDate = new DateTime(2024, 6, 14), ColumnName = az.adi(-715212304), ColumnType = ColumnType.Int });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211731), VerDate = new DateTime(2024, 6, 14), ColumnName = az.adi(-715212349), ColumnType = ColumnType.String, Length = 50 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211731), VerDate = new DateTime(2020, 11, 3), ColumnName = az.adi(-715212334), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211731), VerDate = new DateTime(2025, 10, 28), ColumnName = az.adi(-715212378), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            #endregion

            #region//添加串口
            // Second threshold on the serial-port key. On an old database the first block has just
            // stored its own, earlier threshold, which is still below this one, so this block runs
            // straight after it in the same call.
            cxf = new DateTime(2020, 11, 3);
            if (BLL.SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715211731)) < cxf)
            {
                // Port 11 is checked by ID and created disabled, like port 10. It fills more
                // fields than port 10, adding Model, frame, end, Morethan, Lessthan, Wiring and
                // CuttingSignal.
                if (BLL.CommPortBLL.Instance.Get(a => a.ID == 11) == null)
                {
                    CommPortEntity ety = new CommPortEntity();
                    ety.ID = 11;
                    ety.DeviceID = az.adi(-715212406);
                    ety.PortName = az.adi(-715212389);
                    ety.Enble = false;
                    ety.Model = az.adi(-715212447);
                    ety.ComName = az.adi(-715212466);
                    ety.ComBaudrate = az.adi(-715212475);
                    ety.ComDatabits = az.adi(-715134191);
                    ety.ComParity = az.adi(-715143140);
                    ety.ComStopbits = az.adi(-715142782);
                    ety.frame = az.adi(-715190890);
                    ety.end = az.adi(-715191044);
                    ety.Morethan = az.adi(-715212464);
                    ety.Lessthan = az.adi(-715212498);
                    ety.Wiring = az.adi(-715212508);
                    ety.CuttingSignal = az.adi(-715212533);
                    BLL.CommPortBLL.Instance.Save(ety, 11);
                }
                BLL.SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715211731), cxf.ToShortDateString());
            }
            #endregion

            #region
            // These cxc columns belong to the set applied through cxa. They follow the same
            // version as every other cxc entry, regardless of the gated blocks around them.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715212566), VerDate = new DateTime(2020, 12, 6), ColumnName = az.adi(-715212547), ColumnType = ColumnType.Boolean });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2020, 12, 7), ColumnName = az.adi(-715179022), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2020, 12, 16), ColumnName = az.adi(-715212594), ColumnType = ColumnType.String, Length = 50 });
            #endregion

            #region mqtt数据
            // The MQTT devices use their own version key. Their progress is tracked apart from the
            // serial and network port blocks.
            cxf = new DateTime(2021, 1, 28);
            if (BLL.SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715212638)) < cxf)
            {
                // MQTT devices are matched by Topic rather than by an ID. Each of the four topics
                // is checked on its own, so a database that already holds some of them gets only
                // the missing ones.
                var ety = BLL.MqttDeviceBLL.Instance.Get(a => a.Topic == az.adi(-715212621));
                if (ety == null)
                {
                    ety = new MqttDeviceEntity();
                    ety.PlatForm = az.adi(-715212694);
                    ety.DeviceId = az.adi(-715212697);
                    ety.DeviceName = az.adi(-715212681);
                    ety.SerialNumber = az.adi(-715212730);
                    ety.ProductId = az.adi(-715212713);
                    ety.Topic = az.adi(-715212621);
                    ety.TopicType = az.adi(-715212742);
                    ety.Senonds = string.Empty;
                    ety.OperateDate = string.Empty;
                    // MQTT devices are saved with null as the second argument, whereas the port
                    // blocks pass the numeric ID there.
                    MqttDeviceBLL.Instance.Save(ety, null);
                }

                // The ety variable is reused for each lookup. Each Get result replaces the
                // previous device before the null test.
                ety = BLL.MqttDeviceBLL.Instance.Get(a => a.Topic == az.adi(-715212798));
                if (ety == null)
                {
                    ety = new MqttDeviceEntity();
                    ety.PlatForm = az.adi(-715212694);
                    ety.DeviceId = az.adi(-715212697);
                    ety.DeviceName = az.adi(-715211803);
                    ety.SerialNumber = az.adi(-715212730);
                    ety.ProductId = az.adi(-715212713);
                    ety.Topic = az.adi(-715212798);
                    ety.TopicType = az.adi(-715211788);
                    ety.Senonds = string.Empty;
                    ety.OperateDate = string.Empty;
                    MqttDeviceBLL.Instance.Save(ety, null);
                }

                // The third and fourth devices share a DeviceId and SerialNumber with each other,
                // not with the first two. The ProductId and PlatForm values are shared by all
                // four.
                ety = BLL.MqttDeviceBLL.Instance.Get(a => a.Topic == az.adi(-715211812));
                if (ety == null)
                {
                    ety = new MqttDeviceEntity();
                    ety.PlatForm = az.adi(-715212694);
                    ety.DeviceId = az.adi(-715211853);
                    ety.DeviceName = az.adi(-715211901);
                    ety.SerialNumber = az.adi(-715211882);
                    ety.ProductId = az.adi(-715212713);
                    ety.Topic = az.adi(-715211812);
                    ety.TopicType = az.adi(-715211911);
                    ety.Senonds = string.Empty;
                    ety.OperateDate = string.Empty;
                    MqttDeviceBLL.Instance.Save(ety, null);
                }

                ety = BLL.MqttDeviceBLL.Instance.Get(a => a.Topic == az.adi(-715211955));
                if (ety == null)
                {
                    ety = new MqttDeviceEntity();
                    ety.PlatForm = az.adi(-715212694);
                    ety.DeviceId = az.adi(-715211853);
                    ety.DeviceName = az.adi(-715212000);
                    ety.SerialNumber = az.adi(-715211882);
                    ety.ProductId = az.adi(-715212713);
                    ety.Topic = az.adi(-715211955);
                    ety.TopicType = az.adi(-715211977);
                    ety.Senonds = string.Empty;
                    ety.OperateDate = string.Empty;
                    MqttDeviceBLL.Instance.Save(ety, null);
                }
                // The MQTT version is recorded once, after all four checks. A failure in any Save
                // leaves the key below cxf, so all four topics are checked again next time.
                BLL.SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715212638), cxf.ToShortDateString());
            }
            #endregion

            // A single cxc entry sits between the gated blocks. It is still applied with the rest
            // of cxc near the end, not at this point.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2021, 2, 22), ColumnName = az.adi(-715137901), ColumnType = ColumnType.Int, DefaultValue = 0 });

            #region 添加ICP-DAS网络模块
            // The network-port blocks gate on a key that also appears as a table name in the
            // column lists. The date read here is kept in verDate, which is reused by the next
            // network block.
            cxf = new DateTime(2021, 4, 19);
            DateTime verDate = SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715210772));
            if (verDate < cxf)
            {
                // Ports 35 and 36 share DeviceID and Model but differ in PortName and IP. Both get
                // an empty Port and are created disabled, and each is inserted only if its id is
                // not already present.
                var ety = BLL.NetPortBLL.Instance.Get(a => a.id == 35);

                if (ety == null)
                {
                    ety = new NetPortEntity();
                    ety.id = 35;
                    ety.DeviceID = az.adi(-715212005);
                    ety.PortName = az.adi(-715212012);
                    ety.Model = az.adi(-715212059);
                    ety.IP = az.adi(-715212042);
                    ety.Port = string.Empty;
                    ety.Enble = false;
                    BLL.NetPortBLL.Instance.Save(ety, 35);
                }

                ety = BLL.NetPortBLL.Instance.Get(a => a.id == 36);
                if (ety == null)
                {
                    ety = new NetPortEntity();
                    ety.id = 36;
                    ety.DeviceID = az.adi(-715212005);
                    ety.PortName = az.adi(-715212070);
                    ety.Model = az.adi(-715212059);
                    ety.IP = az.adi(-715212117);
                    ety.Port = string.Empty;
                    ety.Enble = false;
                    BLL.NetPortBLL.Instance.Save(ety, 36);
                }

                // The threshold is recorded after both ports are handled. Later network blocks
                // compare against this stored value.
                SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715210772), cxf.ToShortDateString());
            }
            #endregion

            #region 添加串行打印
            // This run of entries alternates between cxc and cxd. Each entry goes only to the list
            // it is added to, so the table and version it is applied under follow from that choice
            // alone.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2021, 5, 26), ColumnName = az.adi(-715212097), ColumnType = ColumnType.String, Length = 50 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715212159), VerDate = new DateTime(2021, 5, 31), ColumnName = az.adi(-715212182), ColumnType = ColumnType.String, Length = 50 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715212159), VerDate = new DateTime(2021, 5, 31), ColumnName = az.adi(-715212191), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715212164), VerDate = new DateTime(2021, 6, 8), ColumnName = az.adi(-715212224), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715212253), VerDate = new DateTime(2021, 6, 15), ColumnName = az.adi(-715212235), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715212253), VerDate = new DateTime(2021, 6, 15), ColumnName = az.adi(-715212264), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209235), VerDate = new DateTime(2021, 6, 18), ColumnName = az.adi(-715176340), ColumnType = ColumnType.Int, DefaultValue = 100 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209235), VerDate = new DateTime(2021, 6, 18), ColumnName = az.adi(-715209219), ColumnType = ColumnType.String, Length = 50 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209235), VerDate = new DateTime(2021, 6, 18), ColumnName = az.adi(-715209280), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209261), VerDate = new DateTime(2021, 6, 19), ColumnName = az.adi(-715209296), ColumnType = ColumnType.String, Length = 50 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209235), VerDate = new DateTime(2021, 6, 19), ColumnName = az.adi(-715209341), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209261), VerDate = new DateTime(2021, 6, 21), ColumnName = az.adi(-715209463), ColumnType = ColumnType.String, Length = 50 });
            // This decimal column uses Precision 2, whereas the other decimal entries in this
            // method use 3.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209261), VerDate = new DateTime(2021, 6, 19), ColumnName = az.adi(-715209442), ColumnType = ColumnType.Decimal, Length = 18, Precision = 2 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2021, 6, 22), ColumnName = az.adi(-715147170), ColumnType = ColumnType.String, Length = 50, DefaultValue = az.adi(-715209509) });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2021, 6, 22), ColumnName = az.adi(-715209520), ColumnType = ColumnType.String, Length = 50 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2024, 10, 10), ColumnName = az.adi(-715209555), ColumnType = ColumnType.Boolean, DefaultValue = false });

            // These cxd entries set DefaultValue alongside ColumnType. How the default is rendered
            // for each column type is decided in AddColumn.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2025, 8, 19), ColumnName = az.adi(-715209550), ColumnType = ColumnType.String, DefaultValue = 100 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2025, 8, 19), ColumnName = az.adi(-715209573), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });

            #region 增加数据字段

            // Entries in this region are ordinary cxd additions. The region only groups them.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2025, 10, 29), ColumnName = az.adi(-715209625), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2025, 11, 26), ColumnName = az.adi(-715209650), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            #endregion 增加数据字段

            #endregion
            #region 添加串口
            // This block compares with less-than-or-equal. A stored date equal to cxf therefore
            // runs the block again: the existence checks skip ports 12 and 13, and the same date
            // is written back. Only a stored date later than cxf skips it.
            cxf = new DateTime(2021, 7, 30);
            if (BLL.SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715211731)) <= cxf)
            {
                if (BLL.CommPortBLL.Instance.Get(a => a.ID == 12) == null)
                {
                    CommPortEntity ety = new CommPortEntity();
                    ety.ID = 12;
                    ety.DeviceID = az.adi(-715209633);
                    ety.PortName = az.adi(-715209682);
                    ety.Enble = false;
                    ety.ComName = az.adi(-715212466);
                    ety.ComBaudrate = az.adi(-715212475);
                    ety.ComDatabits = az.adi(-715134191);
                    ety.ComParity = az.adi(-715143140);
                    ety.ComStopbits = az.adi(-715142782);
                    // Ports 12 and 13 set start rather than frame, together with end, and set
                    // HexEnable to false. Otherwise they share their serial settings with port 11.
                    ety.start = az.adi(-715190890);
                    ety.end = az.adi(-715191044);
                    ety.HexEnable = false;
                    BLL.CommPortBLL.Instance.Save(ety, 12);
                }

                if (BLL.CommPortBLL.Instance.Get(a => a.ID == 13) == null)
                {
                    CommPortEntity ety = new CommPortEntity();
                    ety.ID = 13;
                    ety.DeviceID = az.adi(-715209667);
                    ety.PortName = az.adi(-715209716);
                    ety.Enble = false;
                    ety.ComName = az.adi(-715212466);
                    ety.ComBaudrate = az.adi(-715212475);
                    ety.ComDatabits = az.adi(-715134191);
                    ety.ComParity = az.adi(-715143140);
                    ety.ComStopbits = az.adi(-715142782);
                    ety.start = az.adi(-715190890);
                    ety.end = az.adi(-715191044);
                    ety.HexEnable = false;
                    BLL.CommPortBLL.Instance.Save(ety, 13);
                }

                SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715211731), cxf.ToShortDateString());
            }
            #endregion 添加串口

            // Another single cxc entry, applied with the rest of the list near the end.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2021, 9, 1), ColumnName = az.adi(-715209709), ColumnType = ColumnType.String, Length = 50, NotNull = false });

            #region 添加网络模块
            // An outer check on row 37 wraps the version gate. When row 37 already exists, the
            // whole block is skipped, including the version update. The stored key then stays at
            // its previous value, and the later network blocks compare against that value.
            if (Weighing.BLL.NetPortBLL.Instance.GetModel(37) == null)
            {
                cxf = new DateTime(2021, 9, 4);
                // verDate is reassigned here, because the value read for the earlier network block
                // may be stale by now.
                verDate = SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715210772));
                if (verDate < cxf)
                {
                    // Inside the outer check, row 37 is looked up again with Get before it is
                    // inserted. Row 38 has no outer check and relies only on its own lookup.
                    var ety = BLL.NetPortBLL.Instance.Get(a => a.id == 37);

                    if (ety == null)
                    {
                        ety = new NetPortEntity();
                        ety.id = 37;
                        // Ports 37 and 38 set no PortName. They share Model and Port and differ in
                        // DeviceID and IP.
                        ety.DeviceID = az.adi(-715208710);
                        ety.Model = az.adi(-715208713);
                        ety.IP = az.adi(-715212042);
                        ety.Port = az.adi(-715208768);
                        ety.Enble = false;
                        BLL.NetPortBLL.Instance.Save(ety, 37);
                    }

                    ety = BLL.NetPortBLL.Instance.Get(a => a.id == 38);
                    if (ety == null)
                    {
                        ety = new NetPortEntity();
                        ety.id = 38;
                        ety.DeviceID = az.adi(-715208740);
                        ety.Model = az.adi(-715208713);
                        ety.IP = az.adi(-715212117);
                        ety.Port = az.adi(-715208768);
                        ety.Enble = false;
                        BLL.NetPortBLL.Instance.Save(ety, 38);
                    }

                    SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715210772), cxf.ToShortDateString());
                }
            }
            #endregion 添加网络模块

            #region 添加读取仪表模型数据
            // Meter models have their own version key, which also appears as a table name among
            // the cxd entries.
            cxf = new DateTime(2025, 4, 22);
            if (SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715209235)) < cxf)
            {
                // Meter models are matched by Model. Save receives the Model as its second
                // argument, so the lookup key and the save key agree.
                var ety = MeterListBLL.Instance.Get(a => a.Model == az.adi(-715208791));
                if (ety == null)
                {
                    ety = new MeterListEntity();
                    ety.Model = az.adi(-715208791);
                    ety.frame = az.adi(-715208782);
                    // The at sign is needed because decimal is a C# keyword. It lets the entity
                    // field be named decimal.
                    ety.@decimal = az.adi(-715143140);
                    ety.start = az.adi(-715134191);
                    ety.end = az.adi(-715208821);
                    ety.LeftCount = az.adi(-715208821);
                    ety.LeftStart = az.adi(-715208821);
                    ety.HexEnable = true;
                    ety.dataorder = az.adi(-715134209);
                    ety.SerialNumber = az.adi(-715208829);
                    ety.Protocol = az.adi(-715208802);
                    ety.SerialNumber = az.adi(-715208829);
                    ety.Id = 100;
                    MeterListBLL.Instance.Save(ety, ety.Model);
                }
                // The second model repeats the pattern with its own frame, start and end values.
                // It sets SerialNumber to the same value it uses for Model.
                ety = MeterListBLL.Instance.Get(a => a.Model == az.adi(-715208862));
                if (ety == null)
                {
                    ety = new MeterListEntity();
                    ety.Model = az.adi(-715208862);
                    ety.frame = az.adi(-715208833);
                    ety.@decimal = az.adi(-715142782);
                    ety.start = az.adi(-715208844);
                    ety.end = az.adi(-715208883);
                    ety.LeftCount = az.adi(-715176239);
                    ety.LeftStart = az.adi(-715134191);
                    ety.HexEnable = true;
                    ety.dataorder = az.adi(-715134209);
                    ety.SerialNumber = az.adi(-715208862);
                    ety.Protocol = az.adi(-715208802);
                    ety.SerialNumber = az.adi(-715208862);
                    ety.Id = 100;
                    MeterListBLL.Instance.Save(ety, ety.Model);
                }
                // The meter-model threshold is recorded after both inserts are attempted.
                SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715209235), cxf.ToShortDateString());
            }
            #endregion 添加读取仪表模型数据
            this.cxc.Add(new TableStruct { TableName = az.adi(-715212253), VerDate = new DateTime(2021, 9, 15), ColumnName = az.adi(-715188450), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715208870), VerDate = new DateTime(2021, 9, 24), ColumnName = az.adi(-715146164), ColumnType = ColumnType.Guid });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2024, 4, 5), ColumnName = az.adi(-715208926), ColumnType = ColumnType.Int, Length = 50, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715145495), VerDate = new DateTime(2021, 11, 28), ColumnName = az.adi(-715208952), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715145495), VerDate = new DateTime(2022, 1, 5), ColumnName = az.adi(-715208929), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            // Several column definitions are added in pairs, once for each of two tables, here and
            // in the following lines. Removing one entry of a pair leaves that column missing on
            // only one of the tables.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715145485), VerDate = new DateTime(2022, 1, 5), ColumnName = az.adi(-715208929), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211731), VerDate = new DateTime(2022, 2, 22), ColumnName = az.adi(-715208980), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715145495), VerDate = new DateTime(2022, 3, 8), ColumnName = az.adi(-715208967), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715145485), VerDate = new DateTime(2022, 3, 8), ColumnName = az.adi(-715208967), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            // These cxc entries give a table columns whose names also appear in cxd entries for
            // other tables. The two lists are applied separately, so these definitions do not
            // conflict.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2024, 3, 25), ColumnName = az.adi(-715156745), ColumnType = ColumnType.Int, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2024, 3, 25), ColumnName = az.adi(-715212349), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2024, 3, 17), ColumnName = az.adi(-715210788), ColumnType = ColumnType.String, Length = 50, DefaultValue = az.adi(-715210833), NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715213998), VerDate = new DateTime(2022, 3, 11), ColumnName = az.adi(-715209010), ColumnType = ColumnType.Int, DefaultValue = 0, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715145495), VerDate = new DateTime(2022, 3, 14), ColumnName = az.adi(-715208995), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715145485), VerDate = new DateTime(2022, 3, 14), ColumnName = az.adi(-715208995), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715145495), VerDate = new DateTime(2022, 3, 23), ColumnName = az.adi(-715209044), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715145485), VerDate = new DateTime(2022, 3, 23), ColumnName = az.adi(-715209044), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2022, 3, 25), ColumnName = az.adi(-715209040), ColumnType = ColumnType.Int, DefaultValue = 0, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715145495), VerDate = new DateTime(2022, 3, 30), ColumnName = az.adi(-715209085), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715145485), VerDate = new DateTime(2022, 3, 30), ColumnName = az.adi(-715209085), ColumnType = ColumnType.Boolean, DefaultValue = false, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715208870), VerDate = new DateTime(2022, 4, 2), ColumnName = az.adi(-715146113), ColumnType = ColumnType.Int, DefaultValue = 0, NotNull = false });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715212638), VerDate = new DateTime(2022, 4, 4), ColumnName = az.adi(-715209068), ColumnType = ColumnType.Int });
            // An empty-string default is given explicitly here. Entries that omit DefaultValue
            // leave it at TableStruct's own default.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209113), VerDate = new DateTime(2023, 12, 26), ColumnName = az.adi(-715209128), ColumnType = ColumnType.String, DefaultValue = string.Empty });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2022, 4, 22), ColumnName = az.adi(-715209176), ColumnType = ColumnType.String });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2022, 4, 23), ColumnName = az.adi(-715209161), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2023, 6, 28), ColumnName = az.adi(-715210247), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2023, 11, 22), ColumnName = az.adi(-715211018), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2023, 10, 23), ColumnName = az.adi(-715210280), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2023, 10, 30), ColumnName = az.adi(-715210312), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2022, 5, 24), ColumnName = az.adi(-715138788), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715208870), VerDate = new DateTime(2022, 5, 24), ColumnName = az.adi(-715210389), ColumnType = ColumnType.String, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715208870), VerDate = new DateTime(2023, 10, 24), ColumnName = az.adi(-715210372), ColumnType = ColumnType.Int, DefaultValue = 0 });
            // StringNText with Length 4000 is one of the two uses of this column type in the
            // method.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210438), VerDate = new DateTime(2022, 12, 22), ColumnName = az.adi(-715210441), ColumnType = ColumnType.StringNText, Length = 4000 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210474), VerDate = new DateTime(2025, 1, 15), ColumnName = az.adi(-715210502), ColumnType = ColumnType.String, Length = 255 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2021, 7, 26), ColumnName = az.adi(-715137758), ColumnType = ColumnType.String, Length = 50 });
            // For each of 20 tables, numbered 1 to 20 through the format string, one dated column
            // is added plus 20 numbered ones. That makes 20 times 21, or 420, entries in total.
            for (int i = 1; i <= 20; i++)
            {
                // Enumerable.Range(11, 20) yields 11 through 30, with start 11 and count 20. Each
                // number is appended to the same base column name, so the names end in 11, 12 and
                // so on up to 30. These entries set no VerDate.
                var es = Enumerable.Range(11, 20).Select(a => new TableStruct { TableName = string.Format(az.adi(-715214652), i), ColumnName = az.adi(-715098415) + a, ColumnType = ColumnType.Int, DefaultValue = 0 });
                // Only this entry of each table carries a VerDate. The 20 numbered columns built
                // above keep the default date and sort ahead of it.
                this.cxc.Add(new TableStruct { TableName = string.Format(az.adi(-715214652), i), VerDate = new DateTime(2023, 5, 9), ColumnName = az.adi(-715212547), ColumnType = ColumnType.Int, DefaultValue = 0 });
                // AddRange enumerates es at once, so the lambda reads i during the same iteration.
                // A for-loop variable is shared across iterations when captured. If the
                // enumeration were deferred until after the loop, every entry would use the final
                // value 21.
                this.cxc.AddRange(es);
            }
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2022, 6, 25), ColumnName = az.adi(-715210508), ColumnType = ColumnType.Int, DefaultValue = 0, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2022, 6, 29), ColumnName = az.adi(-715210536), ColumnType = ColumnType.Guid });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2022, 6, 29), ColumnName = az.adi(-715210568), ColumnType = ColumnType.Int });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210622), VerDate = new DateTime(2022, 7, 5), ColumnName = az.adi(-715210601), ColumnType = ColumnType.String, Length = 100 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210622), VerDate = new DateTime(2022, 7, 6), ColumnName = az.adi(-715210629), ColumnType = ColumnType.String, Length = 50 });
            // This AlterColumn runs on every call, with no version check. It goes through cxa
            // directly instead of through a TableStruct list.
            ColumnInfo columnInfo = new ColumnInfo { ColumnName = az.adi(-715210694), ColumnType = ColumnType.String, Length = 100, NotNull = false };
            this.cxa.AlterColumn(az.adi(-715210744), columnInfo);
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2022, 8, 29), ColumnName = az.adi(-715210722), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209781), VerDate = new DateTime(2022, 10, 26), ColumnName = az.adi(-715209766), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2023, 2, 21), ColumnName = az.adi(-715138250), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2023, 12, 5), ColumnName = az.adi(-715209813), ColumnType = ColumnType.String, Length = 50, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2023, 8, 19), ColumnName = az.adi(-715179075), ColumnType = ColumnType.String, Length = 50, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2024, 12, 22), ColumnName = az.adi(-715209799), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2023, 11, 17), ColumnName = az.adi(-715180661), ColumnType = ColumnType.String, DefaultValue = 1, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209781), VerDate = new DateTime(2023, 3, 28), ColumnName = az.adi(-715209853), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715212253), VerDate = new DateTime(2023, 4, 8), ColumnName = az.adi(-715209873), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715212253), VerDate = new DateTime(2023, 4, 8), ColumnName = az.adi(-715209863), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209261), VerDate = new DateTime(2023, 4, 10), ColumnName = az.adi(-715209873), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209261), VerDate = new DateTime(2023, 11, 1), ColumnName = az.adi(-715209918), ColumnType = ColumnType.String, Length = 75 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2023, 4, 15), ColumnName = az.adi(-715140679), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3, DefaultValue = 0 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715209502), VerDate = new DateTime(2023, 5, 9), ColumnName = az.adi(-715209889), ColumnType = ColumnType.Boolean, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715212159), VerDate = new DateTime(2023, 5, 30), ColumnName = az.adi(-715209948), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715187946), VerDate = new DateTime(2023, 8, 31), ColumnName = az.adi(-715140873), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715187946), VerDate = new DateTime(2023, 10, 14), ColumnName = az.adi(-715188929), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3, DefaultValue = 0 });
            // A cxd entry that names a table and column also present in cxc, with a different type
            // definition. Each list is applied through its own object.
            this.cxd.Add(new TableStruct { TableName = az.adi(-715210772), VerDate = new DateTime(2023, 9, 1), ColumnName = az.adi(-715210754), ColumnType = ColumnType.Int, DefaultValue = 1 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209970), VerDate = new DateTime(2023, 12, 11), ColumnName = az.adi(-715137788), ColumnType = ColumnType.String, Length = 50 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2023, 12, 26), ColumnName = az.adi(-715210019), ColumnType = ColumnType.Decimal, Length = 18, Precision = 3, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715210086), VerDate = new DateTime(2023, 12, 26), ColumnName = az.adi(-715210193), ColumnType = ColumnType.Int, Length = 11, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2024, 4, 2), ColumnName = az.adi(-715210221), ColumnType = ColumnType.DateTime });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2024, 5, 13), ColumnName = az.adi(-715207173), ColumnType = ColumnType.String, Length = 11, DefaultValue = string.Empty });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2024, 6, 28), ColumnName = az.adi(-715207180), ColumnType = ColumnType.Int, DefaultValue = 0 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715147209), VerDate = new DateTime(2024, 5, 13), ColumnName = az.adi(-715207205), ColumnType = ColumnType.String, Length = 19, DefaultValue = string.Empty });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715207264), VerDate = new DateTime(2026, 3, 4), ColumnName = az.adi(-715209520), ColumnType = ColumnType.Int, DefaultValue = 3 });
            this.cxd.Add(new TableStruct { TableName = az.adi(-715207264), VerDate = new DateTime(2024, 11, 12), ColumnName = az.adi(-715207287), ColumnType = ColumnType.Int, DefaultValue = 10 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2024, 11, 15), ColumnName = az.adi(-715179090), ColumnType = ColumnType.Decimal });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2024, 12, 11), ColumnName = az.adi(-715207267), ColumnType = ColumnType.Int });
            // Forty tables, numbered 1 to 40 through another format string, each get the same
            // DateTime column. No VerDate is set, so all forty entries take the default date.
            this.cxc.AddRange(Enumerable.Range(1, 40).Select(x => new TableStruct { TableName = string.Format(az.adi(-715210118), x), ColumnName = az.adi(-715210150), ColumnType = ColumnType.DateTime }));
            this.cxc.Add(new TableStruct { TableName = az.adi(-715209970), VerDate = new DateTime(2026, 2, 7), ColumnName = az.adi(-715207327), ColumnType = ColumnType.Int, DefaultValue = 0 });

            this.cxc.Add(new TableStruct { TableName = az.adi(-715211072), VerDate = new DateTime(2026, 4, 26), ColumnName = az.adi(-715207306), ColumnType = ColumnType.Int, DefaultValue = 0 });

            // Further entries go on the end of the list. Their position does not matter because of
            // the sort that follows.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715214552), VerDate = new DateTime(2026, 8, 21), ColumnName = az.adi(-715137956), ColumnType = ColumnType.StringNText, Length = 100 });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2026, 8, 21), ColumnName = az.adi(-715207333), ColumnType = ColumnType.Int });

            #region 组合称新增字段

            // These three columns are all added to one table under the same VerDate. Equal dates
            // keep this insertion order after the sort.
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2026, 8, 29), ColumnName = az.adi(-715207368), ColumnType = ColumnType.String, Length = 50, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2026, 8, 29), ColumnName = az.adi(-715207416), ColumnType = ColumnType.String, Length = 20, NotNull = false });
            this.cxc.Add(new TableStruct { TableName = az.adi(-715134314), VerDate = new DateTime(2026, 8, 29), ColumnName = az.adi(-715207393), ColumnType = ColumnType.Boolean, NotNull = false });


            #endregion 组合称新增字段    
            #region v读取最大值v
            // The settings version is read here, before anything in this method writes that key,
            // so cxd is later applied against the value stored from the previous run.
            DateTime settingsVer = SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715207455));
            // The cxc version comes from weight_informationBLL under a separate key, so cxc and
            // cxd progress independently.
            var weightVer = weight_informationBLL.Instance.GetLocalVer(az.adi(-715207478));
            // Sorting by VerDate puts the column definitions in date order. OrderBy is a stable
            // sort, so entries with equal dates keep their insertion order. ToList replaces the
            // field with the sorted copy.
            this.cxc = this.cxc.OrderBy(get => get.VerDate).ToList();
            // cxa is the DbContext used for the cxc columns, for the unconditional AlterColumn
            // above, and for the identity changes below.
            DbContext db = this.cxa;
            // The full sorted list and the stored version are both passed in. Which entries are
            // actually added, given weightVer, is decided inside AddColumn.
            db.AddColumn(this.cxc, weightVer);
            // Max takes the latest VerDate in the list regardless of its position. The undated
            // entries hold the earliest possible date and cannot win. cxc has entries by this
            // point, so Max has values to compare.
            var weightMaxVer = this.cxc.Max(x => x.VerDate);
            // Storing the maximum means that the next call's weightVer equals the newest VerDate
            // in cxc.
            weight_informationBLL.Instance.UpdateDbVer(az.adi(-715207478), weightMaxVer.ToShortDateString());
            #endregion
            // This gate runs after the cxc columns have been added, so the numbered tables have
            // their new columns before their key column is changed.
            cxf = new DateTime(2022, 4, 15);
            // The identity change has its own key in weight_informationBLL, apart from the column
            // version written just above.
            if (weight_informationBLL.Instance.GetLocalVer(az.adi(-715216555)) < cxf)
            {
                var tabName = string.Empty;
                //备案信息表主键增加自动增量
                for (int number = 1; number <= 20; number++)
                {
                    // The same format string as in the column loop above, so these are the same 20
                    // numbered tables.
                    tabName = string.Format(az.adi(-715214652), number);
                    // ExistIdentity is checked first, so a table whose column is already an
                    // identity is not altered again. A repeated run then only converts the tables
                    // still missing it.
                    if (!db.ExistIdentity(tabName, az.adi(-715147199)))
                        db.AlterColumn(tabName, new ColumnInfo { ColumnName = az.adi(-715147199), ColumnType = ColumnType.Int, IsPk = true, AutoIncrement = true });
                }
                // The key is updated after all 20 tables are processed. An exception on any table
                // leaves it unchanged, and the loop runs again next time.
                Weighing.BLL.weight_informationBLL.Instance.UpdateDbVer(az.adi(-715216555), cxf.ToShortDateString());
            }
            #region 读取最大值
            // The same stable sort is applied to cxd before it is passed to cxb.
            this.cxd = this.cxd.OrderBy(test => test.VerDate).ToList();
            // cxd goes through cxb, not cxa, together with the settings version read earlier.
            this.cxb.AddColumn(this.cxd, settingsVer);
            // As with cxc, the undated default cannot affect this maximum, and cxd holds entries
            // here.
            var settingsMaxVer = this.cxd.Max(x => x.VerDate);
            // The maximum is written under the key read earlier. The next call therefore applies
            // cxd against this date.
            SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715207455), settingsMaxVer.ToShortDateString());
            #endregion

            #region 添加网络模块x5
            // Three more network-port blocks follow, for ids 39, 40 and 41, each gated on the same
            // key with a later threshold. A database whose stored date is below all three runs
            // them in this order.
            cxf = new DateTime(2022, 12, 8);
            if (BLL.SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715210772)) < cxf)
            {
                // Each of these blocks checks only its own id before inserting, and sets DeviceID,
                // PortName, Model, IP and Port.
                var ety = Weighing.BLL.NetPortBLL.Instance.Get(a => a.id == 39);

                if (ety == null)
                {
                    ety = new NetPortEntity();
                    ety.id = 39;
                    ety.DeviceID = az.adi(-715207462);
                    ety.PortName = az.adi(-715207519);
                    ety.Model = az.adi(-715207491);
                    ety.IP = az.adi(-715207541);
                    ety.Port = az.adi(-715207522);
                    ety.Enble = false;
                    Weighing.BLL.NetPortBLL.Instance.Save(ety, 39);
                }

                Weighing.BLL.SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715210772), cxf.ToShortDateString());
            }
            #endregion

            #region 添加网络模块x5
            // The second of the three blocks, for id 40. On an old database it runs after the
            // block above has stored its own, earlier threshold.
            cxf = new DateTime(2023, 2, 21);
            if (BLL.SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715210772)) < cxf)
            {
                var ety = Weighing.BLL.NetPortBLL.Instance.Get(a => a.id == 40);

                if (ety == null)
                {
                    ety = new NetPortEntity();
                    ety.id = 40;
                    ety.DeviceID = az.adi(-715207531);
                    ety.PortName = az.adi(-715207556);
                    ety.Model = az.adi(-715207604);
                    ety.IP = az.adi(-715207595);
                    ety.Port = az.adi(-715207624);
                    ety.Enble = false;
                    Weighing.BLL.NetPortBLL.Instance.Save(ety, 40);
                }

                Weighing.BLL.SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715210772), cxf.ToShortDateString());
            }
            #endregion

            #region 添加网络模块x5
            // The last network-port block, for id 41, with the latest threshold on this key.
            cxf = new DateTime(2024, 5, 10);
            if (BLL.SystemSettingsBLL.Instance.GetLocalVer(az.adi(-715210772)) < cxf)
            {
                var ety = Weighing.BLL.NetPortBLL.Instance.Get(a => a.id == 41);

                if (ety == null)
                {
                    ety = new NetPortEntity();
                    ety.id = 41;
                    ety.DeviceID = az.adi(-715207625);
                    ety.PortName = az.adi(-715207656);
                    ety.Model = az.adi(-715207657);
                    ety.IP = az.adi(-715206684);
                    ety.Port = az.adi(-715206712);
                    ety.Enble = false;
                    Weighing.BLL.NetPortBLL.Instance.Save(ety, 41);
                }

                Weighing.BLL.SystemSettingsBLL.Instance.UpdateDbVer(az.adi(-715210772), cxf.ToShortDateString());
            }
            #endregion

            // Display fields use ShowFieldsViewBLL and their own key. The comparison is
            // less-than-or-equal, so a stored date equal to cxf runs the block again.
            cxf = new DateTime(2025, 1, 5);
            if (BLL.ShowFieldsViewBLL.Instance.GetLocalVer(az.adi(-715189779)) <= cxf)
            {
                // One named field is added first with DisplayOrder 1, and only if no row with that
                // FieldsName exists.
                if (BLL.ShowFieldsViewBLL.Instance.Get(a => a.FieldsName == az.adi(-715206714)) == null)
                {
                    BLL.ShowFieldsViewBLL.Instance.Save(new ShowFieldsViewEntity { FieldsName = az.adi(-715206714), LangName = az.adi(-715206742), DisplayOrder = 1, ShowFlag = true }, null);
                }
                // Thirty numbered fields, 1 to 30, are each checked and inserted individually, so
                // a full run makes 31 lookups. They use the same text for FieldsName and LangName,
                // and all share DisplayOrder 200.
                for (int i = 1; i <= 30; i++)
                {
                    if (BLL.ShowFieldsViewBLL.Instance.Get(a => a.FieldsName == string.Format(az.adi(-715214646), i)) == null)
                    {
                        BLL.ShowFieldsViewBLL.Instance.Save(new ShowFieldsViewEntity { FieldsName = string.Format(az.adi(-715214646), i), LangName = string.Format(az.adi(-715214646), i), DisplayOrder = 200, ShowFlag = true }, null);
                    }
                }
                // The threshold is recorded last. Any failure in the inserts above leaves the key
                // unchanged, and the field checks repeat on the next call.
                BLL.ShowFieldsViewBLL.Instance.UpdateDbVer(az.adi(-715189779), cxf.ToShortDateString());
            }
        }
    }
}
