// Stand-in for SQL Server 2005's backup and restore (SMO Backup, Restore, RelocateFile) over the
// stand-in's SQLite files; see README.md beside this file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Mono.Data.Sqlite;

namespace Microsoft.SqlServer.Management.Smo
{
    public enum BackupActionType
    {
        Database = 0,
    }

    public enum RestoreActionType
    {
        Database = 0,
    }

    public enum DeviceType
    {
        File = 2,
    }

    /// <summary>
    /// The backup devices: files; the stand-in writes to and reads from the first one given.
    /// </summary>
    public sealed class BackupDeviceList
    {
        private readonly List<string> files = new List<string>();

        /// <summary>
        /// deviceType is ignored and each name is kept as a file path, whereas SMO also takes tape
        /// and other device types.
        /// </summary>
        public void AddDevice(string name, DeviceType deviceType)
        {
            files.Add(name);
        }

        internal string File
        {
            get
            {
                // Only the first device is ever used; SQL Server spreads a backup set over every
                // device listed.
                if (files.Count == 0)
                    throw new SqlException("No backup device was specified.", 3201, null);
                return files[0];
            }
        }
    }

    /// <summary>
    /// What Backup and Restore share. Building one registers the stand-in's local instances, as
    /// SQL Server's setup would have (SqlServerHost.RegisterLocalInstances).
    /// </summary>
    public abstract class BackupRestoreBase
    {
        private readonly BackupDeviceList devices = new BackupDeviceList();

        protected BackupRestoreBase()
        {
            SqlServerHost.RegisterLocalInstances();
            Password = string.Empty;
        }

        public string Database { get; set; }

        public BackupDeviceList Devices
        {
            get { return devices; }
        }

        public void SetPassword(string password)
        {
            Password = password ?? string.Empty;
        }

        internal string Password { get; private set; }
    }

    /// <summary>
    /// A full database backup: appends a backup set holding a copy of the database file to the
    /// backup file, with a salted hash of the password, if one was set.
    /// </summary>
    public sealed class Backup : BackupRestoreBase
    {
        /// <summary>
        /// Action is never read here, so every backup copies the whole database file, whereas SMO
        /// can also back up files or the log.
        /// </summary>
        public BackupActionType Action { get; set; }

        public string BackupSetName { get; set; }

        public string BackupSetDescription { get; set; }

        public bool Incremental { get; set; }

        public void SqlBackup(Server srv)
        {
            // Incremental makes SMO take a differential backup; this stub throws instead.
            if (Incremental)
                throw new NotSupportedException("The SQL Server stand-in makes full database backups only.");
            string file = SqlServerHost.DatabaseFile(srv.Folder, Database);
            if (!System.IO.File.Exists(file))
                throw new SqlException(string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", Database), 911, null);

            BackupSet set = new BackupSet();
            set.Name = BackupSetName ?? string.Empty;
            set.Description = BackupSetDescription ?? string.Empty;
            set.DatabaseName = Database;
            set.ServerName = srv.Name;
            set.SourceFile = file;
            set.StartDate = DateTime.Now;
            set.Data = BackupSet.Snapshot(file);
            set.SetPassword(Password);
            set.AppendTo(Devices.File);
        }
    }

    /// <summary>
    /// Restores a backup set (FileNumber, from 1) of the backup file into the database file, the
    /// one its data file is relocated to, if it is.
    /// </summary>
    public sealed class Restore : BackupRestoreBase
    {
        private readonly List<RelocateFile> relocateFiles = new List<RelocateFile>();

        public Restore()
        {
            FileNumber = 1;
        }

        public RestoreActionType Action { get; set; }

        /// <summary>
        /// NoRecovery is never read, so a restore never leaves the database in the restoring state
        /// it produces in SQL Server.
        /// </summary>
        public bool NoRecovery { get; set; }

        public bool ReplaceDatabase { get; set; }

        public int FileNumber { get; set; }

        public List<RelocateFile> RelocateFiles
        {
            get { return relocateFiles; }
        }

        public DataTable ReadBackupHeader(Server srv)
        {
            DataTable table = new DataTable("BackupHeader");
            table.Columns.Add("BackupName", typeof(string));
            table.Columns.Add("BackupDescription", typeof(string));
            table.Columns.Add("BackupType", typeof(short));
            table.Columns.Add("Position", typeof(short));
            table.Columns.Add("DatabaseName", typeof(string));
            table.Columns.Add("ServerName", typeof(string));
            table.Columns.Add("BackupStartDate", typeof(DateTime));
            table.Columns.Add("BackupSize", typeof(decimal));
            table.Columns.Add("SoftwareVersionMajor", typeof(int));
            srv.ConnectionContext.Connect();
            List<BackupSet> sets = BackupSet.ReadAll(Devices.File);
            // BackupType and SoftwareVersionMajor are fixed values here, while SQL Server takes
            // them from the backup media.
            for (int i = 0; i < sets.Count; i++)
                table.Rows.Add(sets[i].Name, sets[i].Description, (short)1, (short)(i + 1), sets[i].DatabaseName, sets[i].ServerName, sets[i].StartDate, (decimal)sets[i].Data.Length, 9);
            return table;
        }

        /// <summary>
        /// The data file ("D", logically named after the database) and the log file ("L") of the
        /// backed up database.
        /// </summary>
        public DataTable ReadFileList(Server srv)
        {
            srv.ConnectionContext.Connect();
            BackupSet set = OpenSet();
            DataTable table = new DataTable("FileList");
            table.Columns.Add("LogicalName", typeof(string));
            table.Columns.Add("PhysicalName", typeof(string));
            table.Columns.Add("Type", typeof(string));
            table.Columns.Add("FileGroupName", typeof(string));
            table.Columns.Add("Size", typeof(decimal));
            // Only five columns are filled, and the log row names an .ldf file that is never
            // backed up or written, with size 0.
            table.Rows.Add(set.DatabaseName, set.SourceFile, "D", "PRIMARY", (decimal)set.Data.Length);
            table.Rows.Add(set.DatabaseName + "_log", Path.ChangeExtension(set.SourceFile, ".ldf"), "L", null, 0m);
            return table;
        }

        public void SqlRestore(Server srv)
        {
            string target = SqlServerHost.DatabaseFile(srv.Folder, Database);
            BackupSet set = OpenSet();
            // Only a relocation whose logical name matches the data file is applied; moving the
            // log file, which SQL Server allows, has no effect.
            foreach (RelocateFile relocation in relocateFiles)
                if (string.Equals(relocation.LogicalFileName, set.DatabaseName, StringComparison.OrdinalIgnoreCase))
                    target = relocation.PhysicalFileName.Replace('\\', Path.DirectorySeparatorChar);

            if (System.IO.File.Exists(target) && !ReplaceDatabase)
                throw new SqlException(string.Format("Database '{0}' already exists. Use WITH REPLACE to overwrite it.", Database), 1801, null);
            string restoring = target + ".restoring";
            System.IO.File.WriteAllBytes(restoring, set.Data);
            SqlServerHost.DeleteDatabaseFiles(target);
            System.IO.File.Move(restoring, target);
        }

        /// <summary>
        /// The backup set FileNumber, once the password set matches the one it was backed up with.
        /// </summary>
        private BackupSet OpenSet()
        {
            List<BackupSet> sets = BackupSet.ReadAll(Devices.File);
            if (FileNumber < 1 || FileNumber > sets.Count)
                throw new SqlException(string.Format("The media set does not hold backup set {0}.", FileNumber), 3206, null);
            BackupSet set = sets[FileNumber - 1];
            if (!set.Accepts(Password))
                throw new SqlException("The backup set is protected by a password. Access is denied due to a password failure.", 3279, null);
            return set;
        }
    }

    public sealed class RelocateFile
    {
        public RelocateFile(string logicalFileName, string physicalFileName)
        {
            LogicalFileName = logicalFileName;
            PhysicalFileName = physicalFileName;
        }

        internal string LogicalFileName { get; private set; }

        internal string PhysicalFileName { get; private set; }
    }

    /// <summary>
    /// One backup set as the stand-in writes it: a marker, its header fields, the password's salt
    /// and SHA-256 hash (empty without a password) and the database file's bytes.
    /// </summary>
    internal sealed class BackupSet
    {
        private const string Marker = "TALLETRA SQL Server stand-in backup set 1";

        public string Name, Description, DatabaseName, ServerName, SourceFile;
        public DateTime StartDate;
        public byte[] Salt = new byte[0], Hash = new byte[0], Data;

        /// <summary>
        /// The database file's bytes, read while SQLite's reserved lock keeps writers out.
        /// </summary>
        public static byte[] Snapshot(string file)
        {
            using (SqliteConnection connection = SqlConnection.OpenFile(file))
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = "BEGIN IMMEDIATE";
                command.ExecuteNonQuery();
                try
                {
                    using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        byte[] data = new byte[stream.Length];
                        int read = 0;
                        while (read < data.Length)
                            read += stream.Read(data, read, data.Length - read);
                        return data;
                    }
                }
                finally
                {
                    command.CommandText = "ROLLBACK";
                    command.ExecuteNonQuery();
                }
            }
        }

        public void SetPassword(string password)
        {
            if (password.Length == 0)
                return;
            Salt = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(Salt);
            Hash = HashOf(password);
        }

        public bool Accepts(string password)
        {
            if (Hash.Length == 0)
                return true;
            return Convert.ToBase64String(HashOf(password)) == Convert.ToBase64String(Hash);
        }

        private byte[] HashOf(string password)
        {
            byte[] text = Encoding.UTF8.GetBytes(password);
            byte[] salted = new byte[Salt.Length + text.Length];
            Salt.CopyTo(salted, 0);
            text.CopyTo(salted, Salt.Length);
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(salted);
        }

        public void AppendTo(string path)
        {
            using (BinaryWriter writer = new BinaryWriter(new FileStream(path, FileMode.Append, FileAccess.Write)))
            {
                writer.Write(Marker);
                writer.Write(Name);
                writer.Write(Description);
                writer.Write(DatabaseName);
                writer.Write(ServerName);
                writer.Write(SourceFile);
                writer.Write(StartDate.Ticks);
                WriteBytes(writer, Salt);
                WriteBytes(writer, Hash);
                WriteBytes(writer, Data);
            }
        }

        public static List<BackupSet> ReadAll(string path)
        {
            List<BackupSet> sets = new List<BackupSet>();
            if (!System.IO.File.Exists(path))
                throw new SqlException(string.Format("Cannot open backup device '{0}'. Operating system error 2(The system cannot find the file specified.).", path), 3201, null);
            using (BinaryReader reader = new BinaryReader(System.IO.File.OpenRead(path)))
            {
                try
                {
                    while (reader.BaseStream.Position < reader.BaseStream.Length)
                    {
                        if (reader.ReadString() != Marker)
                            throw new InvalidDataException();
                        BackupSet set = new BackupSet();
                        set.Name = reader.ReadString();
                        set.Description = reader.ReadString();
                        set.DatabaseName = reader.ReadString();
                        set.ServerName = reader.ReadString();
                        set.SourceFile = reader.ReadString();
                        set.StartDate = new DateTime(reader.ReadInt64());
                        set.Salt = ReadBytes(reader);
                        set.Hash = ReadBytes(reader);
                        set.Data = ReadBytes(reader);
                        sets.Add(set);
                    }
                }
                catch (Exception ex)
                {
                    if (!(ex is InvalidDataException || ex is EndOfStreamException || ex is IOException))
                        throw;
                    throw new SqlException(string.Format("The media family on device '{0}' is incorrectly formed. SQL Server cannot process this media family.", path), 3241, ex);
                }
            }
            return sets;
        }

        private static void WriteBytes(BinaryWriter writer, byte[] bytes)
        {
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }

        private static byte[] ReadBytes(BinaryReader reader)
        {
            int length = reader.ReadInt32();
            if (length < 0 || length > reader.BaseStream.Length - reader.BaseStream.Position)
                throw new InvalidDataException();
            return reader.ReadBytes(length);
        }
    }
}
