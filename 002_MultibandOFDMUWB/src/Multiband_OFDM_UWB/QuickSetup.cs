using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Xml;

namespace Multiband_OFDM_UWB
{
    public class QuickSetup
    {


        public static int defaultCount;                     // default Quick Setup count in list (pre-stored in App Data folder) 
        public static DataTable table, userTable;           // List of Quick Setups

        public const string ColumnQuickSetupName = "Quick Setup Name";
        public const string ColumnQuickSetupComment = "Comment";

        public QuickSetup()
        {
            defaultCount = 0;

            // Quick Setup Name Column
            table = new DataTable();
            userTable = new DataTable();
            userTable.TableName = "QuickSetups";

            DataRow row;
            //pre-stored (in APP DATA FOLDER) default quick setups
            DataColumn column = new DataColumn();
            column.DataType = Type.GetType("System.String");
            column.ColumnName = ColumnQuickSetupName;
            column.ReadOnly = true;
            column.Unique = true;
            table.Columns.Add(column);
            //user quick setups
            column = new DataColumn();
            column.DataType = Type.GetType("System.String");
            column.ColumnName = ColumnQuickSetupName;
            column.ReadOnly = true;
            column.Unique = true;
            userTable.Columns.Add(column);
            
            column = new DataColumn();
            column.DataType = Type.GetType("System.String");
            column.ColumnName = ColumnQuickSetupComment;
            column.ReadOnly = true;
            column.Unique = false;
            table.Columns.Add(column);

            column = new DataColumn();
            column.DataType = Type.GetType("System.String");
            column.ColumnName = ColumnQuickSetupComment;
            column.ReadOnly = true;
            column.Unique = false;
            userTable.Columns.Add(column);

            //read defaults from QuickSetup.ini
            if (ConfigData.quickSetupFileList != null)
            {
                defaultCount = ConfigData.quickSetupFileList.Count;   //get the count for pre-stored (in APP DATA FOLDER) default quick setups
                for (int i = 0; i < defaultCount; i++)
                {
                    String name = ConfigData.quickSetupFileList.GetKey(i);
                    String comment = ConfigData.quickSetupFileList.Get(i);
                    if ((null != name) && (null != comment))
                    {
                        System.String pathPlusName = ConfigData.appFilePath + name + ".QuickSetup";
                        if (i == 0 && !File.Exists(pathPlusName)) //if the first quicksetup is missing, use whatever values of setups in UwbProject as the new first one. This will also happen at first installation
                        {
                            UwbProject UwbProj = new UwbProject(name);
                            UwbProj.SaveAsDefaultQuickSetup(name);
                        }
                        if (File.Exists(pathPlusName))
                        {
                            row = table.NewRow();
                            row[ColumnQuickSetupName] = name;
                            row[ColumnQuickSetupComment] = comment;
                            table.Rows.Add(row);
                            
                        }
                    }
                }
                defaultCount = table.Rows.Count;
            }

            RestoreUserData();
            //add user QuickSetups
            foreach (DataRow drow in userTable.Rows)
            {
                row = table.NewRow();
                row[ColumnQuickSetupName] = drow[ColumnQuickSetupName];
                row[ColumnQuickSetupComment] = drow[ColumnQuickSetupComment];
                table.Rows.Add(row);
            }
        }

        //Add new entry and return index number.  Returns -1 if error
        public int AddEntry(string name, string comment)
        {
            DataRow row;
            int returnValue = -1;
            if (File.Exists(ConfigData.appQuickSetupsPath + name + ".QuickSetup"))
            {
                row = table.NewRow();
                row[ColumnQuickSetupName] = name;
                row[ColumnQuickSetupComment] = comment;
                table.Rows.Add(row);
                returnValue = table.Rows.Count - 1;
                if (table.Rows.Count > defaultCount)    //for user defined quick setups
                {
                    row = userTable.NewRow();
                    row[ColumnQuickSetupName] = name;
                    row[ColumnQuickSetupComment] = comment;
                    userTable.Rows.Add(row);
                }             
            }
            return returnValue;
        }

        public bool DeleteEntry(int index)
        {
            //can only delete settings that are user defined and not the pre-stored in App Data folder
            if (index >= defaultCount)
            {
                table.Rows.RemoveAt(index);
                userTable.Rows.RemoveAt(index - defaultCount);
                return true;
            }
            return false;
        }

        //see if named entry is valid
        public bool IsEntry(string name)
        {
            if (null == name || "" == name)
                return false;

            foreach (DataRow row in table.Rows)
            {
                if (true == name.Equals(row[ColumnQuickSetupName]))
                {
                    return true;
                }
            }
            return false;
        }

         //can index of Quick Setup be edited
        public bool IsDefaultQuickSetup(int index)
        {
            return (index < defaultCount);
        }

        //save locally defined user Quick Setups
        public void SaveUserData()
        {
            //only the userTable is persisted, the main table is built 
            //first from the default quick setup then the userTable is appended.
            try
            {
                string path = ConfigData.appFilePath + "QuickSetups.bin";
                FileStream writerFileStream = 
                    new FileStream(path, FileMode.Create, FileAccess.Write);

                try
                {
                    if (String.IsNullOrEmpty(userTable.TableName))
                        userTable.TableName = "QuickSetups";
                    userTable.WriteXml(writerFileStream, XmlWriteMode.WriteSchema);
                }
                catch
                {
                    MessageBox.Show("Error Writing QuickSetup File.");
                }
                writerFileStream.Close();
            }
            catch
            {
                MessageBox.Show("Error Writing QuickSetup File.");
            }
        }

        //restore locally defined user Quick Setups
        public void RestoreUserData()
        {
            //only the userTable is persisted, the main table is built 
            //first from the default quick setup then the userTable is appended.
            try
            {
                string path = ConfigData.appFilePath + "QuickSetups.bin";
                if (true == File.Exists(path))
                {
                    FileStream readerFileStream =
                    new FileStream(path, FileMode.Open, FileAccess.Read);
                    try
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;
                        using (XmlReader reader = XmlReader.Create(readerFileStream, settings))
                        {
                            DataTable restored = new DataTable();
                            restored.ReadXml(reader);
                            userTable = restored;
                        }

                    }
                    catch
                    {
                        MessageBox.Show("Error Reading QuickSetup File.");
                    }
                    readerFileStream.Close();
                }
            }

            catch
            {
                MessageBox.Show("Error Reading QuickSetup File.");
            }
        }
    }
}
