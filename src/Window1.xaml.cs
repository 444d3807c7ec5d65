using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Microsoft.Win32;

namespace DatabaseConverter
{
    #region ' Window1.xaml '
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Replaced with a fresh instance for every processed database; the window binds its
        /// progress display to this object through DataContext.
        /// </summary>
        private DataBase dataBase = new DataBase();
        /// <summary>
        /// Kept apart from the DataBase cancel flag because Load, LoadPictureSizes, Save and Reset
        /// each clear that flag, so this field is what stops the auto-mode loop after the current
        /// file.
        /// </summary>
        private bool userCancel = false;
        
        public Window1()
        {
            this.InitializeComponent();
            this.DataContext = this.dataBase;
        }
        
        /// <summary>
        /// Can be handled while a conversion is running because DataBase.DoEvents pumps the
        /// dispatcher; the running loop sees the flag at its next per-entry check.
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.userCancel = true;
            this.dataBase.DoCancel();
        }

        /// <summary>
        /// Returns the registry value as is, or "" when the key or value is missing or the value is
        /// not a string.
        /// </summary>
        private string GetDataBaseDir()
        {
            // An empty result means no usable directory was found. Callers compare against "" and
            // never expect null.
            // try to get the DataBaseDir value from the registry
            RegistryKey softwareKey = Registry.CurrentUser.OpenSubKey("Software\\Foto-Mosaik-Edda");
            if (softwareKey != null)
            {
                try
                {
                    // A value that is not a string makes this cast throw; the empty catch swallows
                    // it, so the method falls through to "".
                    string RegValue = (string)softwareKey.GetValue("DataBaseDir");
                    if (RegValue != null)
                        return RegValue;
                }
                catch
                {
                    // do nothing
                }
                finally
                {
                    // Runs on both the return and the exception path, so the key is closed in
                    // every case once it was opened.
                    softwareKey.Close();
                }
            }
            return "";
        }

        /// <summary>
        /// Manual mode: lets the user pick one index file and converts it; any exception becomes an
        /// error message box.
        /// </summary>
        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            this.userCancel = false;
            string defaultDatabaseDir = GetDataBaseDir();

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "";
            dlg.DefaultExt = ".idx";
            dlg.Filter = "Foto-Mosaik-Edda DataBases (.idx)|*.idx";
            if (defaultDatabaseDir != "")
                dlg.InitialDirectory = defaultDatabaseDir;

            // ShowDialog returns a nullable bool, so only an explicit true (a file was chosen)
            // starts the conversion.
            bool? result = dlg.ShowDialog(this);
            if (result == true)
            {
                try
                {
                    this.ProcessDataBase(dlg.FileName);
                }
                catch (Exception ex)
                {
                    Logger.ShowMessageBox(string.Format("Exception during converting database. Message was: {0}.", ex.Message), "Exception during converting database", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        
        /// <summary>
        /// Returns false when any stage was cancelled, including Load's version checks, which set
        /// the cancel flag for already converted or incompatible files so the remaining steps are
        /// skipped.
        /// </summary>
        private bool ProcessDataBase(string filename)
        {
            Logger.WriteDebugLine(string.Format("Processing database <{0}>.", filename));

            bool result = true;

            this.dataBase = new DataBase();
            this.dataBase.Load(filename);
            this.DataContext = this.dataBase;

            // Skipped when Load stopped early, for example on a version mismatch, since no entries
            // were read.
            if (!this.dataBase.IsCanceling)
                this.dataBase.LoadPictureSizes(filename);

            if (!this.dataBase.IsCanceling)
            {
                // Finds an unused backup name: for "db.idx" it tries "db.idx.bak"; if that exists
                // ChangeExtension gives "db.idx.bak0", then "db.idx.bak1", and so on.
                string backupfileName = filename + ".bak";
                int i = 0;
                while (File.Exists(backupfileName))
                {
                    backupfileName = Path.ChangeExtension(backupfileName, ".bak" + i);
                    i++;
                }

                // The original is deleted after copying because Save opens the index with
                // FileMode.CreateNew, which fails if the file still exists.
                File.Copy(filename, backupfileName);
                File.Delete(filename);

                this.dataBase.Header.IdxVersion = new byte[] { 4, 1, 0, 0 };
                this.dataBase.Save(filename);

                Logger.ShowMessageBox(string.Format("DataBase <{0}> has been converted.", Path.GetFileNameWithoutExtension(filename)), "DataBase has been converted", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            if (this.dataBase.IsCanceling)
                result = false;

            // Clears entries, header and the cancel flag, so in auto mode the next file starts
            // from an empty state.
            this.dataBase.Reset();
            return result;
        }

        /// <summary>
        /// Batch mode is enabled only when there is exactly one argument equal to "auto" in any
        /// letter case; it also routes every message box to debug output.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Logger.WriteDebugLine("Program startup...");
            string[] args = Environment.GetCommandLineArgs();
            if ((args.Length == 2) && (args[1].ToLower() == "auto"))
            {
                Logger.WriteDebugLine("Detecting mode \"auto\".");
                Logger.Silent = true;

                // The batch work runs from a timer tick after 250 ms, so it starts on the
                // dispatcher after this Loaded handler has returned.
                DispatcherTimer delayStart = new DispatcherTimer();
                delayStart.Tick += new EventHandler(delayStart_Tick);
                delayStart.Interval = new TimeSpan(0, 0, 0, 0, 250);
                delayStart.Start();
            }
        }

        void delayStart_Tick(object sender, EventArgs e)
        {
            // Stopped before any work because the conversion pumps the dispatcher through
            // DoEvents, which could otherwise deliver further ticks and start the batch again.
            DispatcherTimer timer = sender as DispatcherTimer;
            if (timer != null)
                timer.Stop();

            try
            {
                string defaultDatabaseDir = GetDataBaseDir();
                // An empty or non-existent directory is only logged; the finally block still
                // closes the window.
                if ((defaultDatabaseDir != "") && Directory.Exists(defaultDatabaseDir))
                {
                    Logger.WriteDebugLine(string.Format("Database directory is: <{0}>.", defaultDatabaseDir));
                    string[] dataBases = Directory.GetFiles(defaultDatabaseDir, "*.idx");
                    foreach (string fileName in dataBases)
                    {
                        Logger.WriteDebugLine(string.Format("Found database: {0}", fileName));
                    }

                    foreach (string fileName in dataBases)
                    {
                        // IsCanceling is cleared by Reset at the end of each ProcessDataBase call,
                        // so the userCancel check below is what ends the loop after a cancel.
                        if (File.Exists(fileName) && !this.dataBase.IsCanceling)
                        {
                            this.ProcessDataBase(fileName);
                            if (this.userCancel)
                                break;
                        }
                    }
                }
                else
                    Logger.WriteDebugLine(string.Format("Database directory <{0}> is not valid.", defaultDatabaseDir));
            }
            catch (Exception ex)
            {
                Logger.ShowMessageBox(string.Format("Exception during converting all databases. Message was: {0}.", ex.Message), "Exception during converting all databases", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Closes the window whether the batch finished, was cancelled or threw, which ends
                // an auto-mode run.
                this.Close();
            }
        }

        /// <summary>
        /// Closing during a conversion sets both flags so the loop in progress stops at its next
        /// check and no further files are started.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            this.userCancel = true;
            this.dataBase.DoCancel();
        }

        #region ' Logging '
        /// <summary>
        /// Writes timestamped lines to the debug output and, in silent mode, turns message boxes
        /// into such lines.
        /// </summary>
        private static class Logger
        {
            public static void WriteDebugLine(string line)
            {
                // The timestamp is day/month/year with a 24-hour time to ten-thousandths of a
                // second.
                System.Diagnostics.Debug.WriteLine(string.Format("{0:d/M/yyyy HH:mm:ss.ffff} {1}", System.DateTime.Now, line));
            }

            /// <summary>
            /// Set only by auto mode in Window_Loaded.
            /// </summary>
            public static bool Silent = false;
            /// <summary>
            /// In silent mode no box is shown and OK is returned, so callers that test the result
            /// behave as if the user had confirmed.
            /// </summary>
            public static MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
            {
                if (!Silent)
                    return MessageBox.Show(messageBoxText, caption, button, icon);
                else
                {
                    string logType = "None";
                    switch (icon)
                    {
                        case MessageBoxImage.None: logType = "None"; break;
                        case MessageBoxImage.Error: logType = "Error"; break;
                        case MessageBoxImage.Question: logType = "Question"; break;
                        case MessageBoxImage.Warning: logType = "Warning"; break;
                        case MessageBoxImage.Information: logType = "Information"; break;
                    }
                    WriteDebugLine(string.Format("{0}: {1}", logType, messageBoxText));
                    return MessageBoxResult.OK;
                }
            }
        }
        #endregion ' Logging '

        #region ' Database Converter Specific Classes '
        /// <summary>
        /// A list of index entries that also exposes bound progress properties; each long operation
        /// sets IsWorking, reports progress through PropertyChanged and calls DoEvents so the UI
        /// updates and cancel clicks are handled.
        /// </summary>
        public class DataBase : System.Collections.Generic.List<DataBaseEntry>, INotifyPropertyChanged
        {
            private bool cancel = false;
            /// <summary>
            /// Backing field for the bound Count property, which hides List.Count; code needing the
            /// real number of entries uses base.Count.
            /// </summary>
            private int count = 0;
            private bool isWorking = false;
            private int position = 0;
            private string statusText = "Progress:";

            /// <summary>
            /// Null until Load runs and again after Reset; Save writes it, so it must be loaded
            /// first.
            /// </summary>
            private FileHeader header;
            public FileHeader Header
            {
                get { return this.header; }
                set { this.header = value; }
            }
            
            #region INotifyPropertyChanged Members
            public event PropertyChangedEventHandler PropertyChanged;
            #endregion

            
            public string StatusText
            {
                get { return this.statusText; }
                set
                {
                    this.statusText = value;
                    this.NotifyPropertyChanged("StatusText");
                }
            }
            
            /// <summary>
            /// Count 1 and Position -1 are the values the progress properties take between
            /// databases.
            /// </summary>
            public void Reset()
            {
                this.header = null;
                base.Clear();
                this.cancel = false;
                this.Count = 1;
                this.Position = -1;
                this.IsWorking = false;
                this.StatusText = "Progress:";
            }
            
            public int Count
            {
                get
                {
                    return this.count;
                }
                set
                {
                    this.count = value;
                    this.NotifyPropertyChanged("Count");
                }
            }

            public bool IsCanceling { get { return this.cancel; } }

            /// <summary>
            /// The inverse view of isWorking; both setters raise change events for both names so
            /// bindings to either stay in step.
            /// </summary>
            public bool IsIdling
            {
                get { return !this.isWorking; }
                set
                {
                    this.isWorking = !value;
                    this.NotifyPropertyChanged("IsWorking");
                    this.NotifyPropertyChanged("IsIdling");
                    DoEvents();
                }
            }

            public bool IsWorking
            {
                get
                {
                    return this.isWorking;
                }
                set
                {
                    this.isWorking = value;
                    this.NotifyPropertyChanged("IsWorking");
                    this.NotifyPropertyChanged("IsIdling");
                    DoEvents();
                }
            }

            public int Position
            {
                get
                {
                    return this.position;
                }
                set
                {
                    this.position = value;
                    this.NotifyPropertyChanged("Position");
                }
            }

            /// <summary>
            /// Invoking an empty delegate at Background priority waits until the dispatcher has
            /// handled queued work of higher priority, such as input and rendering; without a
            /// running Application it does nothing.
            /// </summary>
            public static void DoEvents()
            {
                if (Application.Current != null)
                    Application.Current.Dispatcher.Invoke(
                        DispatcherPriority.Background,
                        new ThreadStart(delegate { }));
            }

            /// <summary>
            /// Only sets the flag; loops stop after finishing the entry they are on.
            /// </summary>
            public void DoCancel()
            {
                Logger.WriteDebugLine("Cancel event detected.");
                this.cancel = true;
            }

            /// <summary>
            /// Index and data files share a base name, e.g. "C:\db\pics.idx" gives
            /// "C:\db\pics.dat".
            /// </summary>
            public string GetDataFileName(string fileName)
            {
                return Path.ChangeExtension(fileName, ".dat");
            }

            public string GetIndexFileName(string fileName)
            {
                return Path.ChangeExtension(fileName, ".idx");
            }

            public void Load(string fileName)
            {
                this.StatusText = string.Format("Reading database <{0}>:", Path.GetFileNameWithoutExtension(fileName));
                this.IsWorking = true;

                this.cancel = false;
                BinaryReader reader = null;
                try
                {
                    // The stream is closed through the reader in the finally block.
                    FileStream indexStream = File.Open(this.GetIndexFileName(fileName), FileMode.Open);
                    reader = new BinaryReader(indexStream);
                    long fileLength = new FileInfo(GetIndexFileName(fileName)).Length;
                    this.header = new FileHeader();
                    // The header occupies 34 bytes; reading starts right after it.
                    long headerSize = this.header.Read(reader);
                    // An early return here still runs the finally block, which publishes Count and
                    // Position and clears IsWorking.
                    if (!this.header.HasDatVersion(new byte[] { 3, 1, 0, 0 }))
                    {
                        this.cancel = true;
                        Logger.ShowMessageBox("DAT-File has incompatible version.", "Incompatible version...", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                    else if (!this.header.HasIdxVersion(new byte[] { 4, 0, 0, 0 }))
                    {
                        if (this.header.HasIdxVersion(new byte[] { 4, 1, 0, 0 }))
                            Logger.ShowMessageBox("Database is already converted.", "Already converted...", MessageBoxButton.OK, MessageBoxImage.Information);
                        else
                            Logger.ShowMessageBox("IDX-File has incompatible version.", "Incompatible version...", MessageBoxButton.OK, MessageBoxImage.Error);
                        this.cancel = true;
                        return;
                    }
                    else
                    {
                        long position = headerSize;
                        // Stops once fewer bytes than the header size remain. With a 34-byte
                        // header and a file of 1,000 bytes, reading ends before position reaches
                        // 966, so up to 34 trailing bytes may stay unread.
                        while (position < (fileLength - headerSize))
                        {
                            DataBaseEntry entry = new DataBaseEntry();
                            // Each entry reports how many bytes it consumed, which advances the
                            // position used by the loop bound.
                            position += entry.Read(reader);
                            this.Add(entry);

                            if (this.cancel)
                                break;
                        }
                    }
                }
                catch { throw; }
                finally
                {
                    if (reader != null)
                        reader.Close();

                    // Backing fields are set directly and announced together; Count becomes the
                    // number of entries read, so the progress maximum matches the list.
                    this.count = base.Count;
                    this.position = 0;
                    this.NotifyPropertyChanged("Count");
                    this.NotifyPropertyChanged("Position");
                    this.IsWorking = false;
                }
            }

            /// <summary>
            /// Decodes each entry's image from the .dat file to record its width and height; the
            /// entries must already be loaded.
            /// </summary>
            public void LoadPictureSizes(string fileName)
            {
                this.StatusText = string.Format("Loading database images of <{0}>:", Path.GetFileNameWithoutExtension(fileName));
                this.IsWorking = true;

                this.cancel = false;
                FileStream fDat = null;
                try
                {
                    fDat = File.Open(this.GetDataFileName(fileName), FileMode.Open);
                    System.Diagnostics.Stopwatch elapsedTime = new System.Diagnostics.Stopwatch();
                    elapsedTime.Start();

                    for (int i = 0; i < base.Count; i++)
                    {
                        // The backing field is updated for every entry but announced at most once
                        // per 500 ms, so with 10,000 fast entries the bar refreshes about twice a
                        // second instead of 10,000 times.
                        position = i;
                        this[i].ReadImageSize(fDat);
                        if (elapsedTime.ElapsedMilliseconds > 500)
                        {
                            this.NotifyPropertyChanged("Position");
                            elapsedTime.Reset();
                            elapsedTime.Start();
                            DoEvents();
                        }

                        // Checked after each entry, so a cancel leaves later entries with their
                        // sizes still unknown.
                        if (this.cancel)
                            break;
                    }
                }
                catch { throw; }
                finally
                {
                    if (fDat != null)
                        fDat.Close();

                    this.IsWorking = false;
                }
            }

            /// <summary>
            /// Writes the header and every entry in the new layout to a new index file; CreateNew
            /// throws if the file already exists.
            /// </summary>
            public void Save(string fileName)
            {
                this.StatusText = string.Format("Writing database <{0}>:", Path.GetFileNameWithoutExtension(fileName));
                this.IsWorking = true;

                this.cancel = false;
                BinaryWriter writer = null;
                try
                {
                    FileStream indexStream = File.Open(this.GetIndexFileName(fileName), FileMode.CreateNew);
                    writer = new BinaryWriter(indexStream);
                    this.header.Write(writer);

                    for (int i = 0; i < base.Count; i++)
                    {
                        this[i].Write(writer);
                        if (this.cancel)
                            break;
                    }
                }
                catch { throw; }
                finally
                {
                    if (writer != null)
                        writer.Close();

                    this.IsWorking = false;
                }
            }

            /// <summary>
            /// Raises PropertyChanged only when a handler is attached.
            /// </summary>
            private void NotifyPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        /// <summary>
        /// One index record: picture location data, 192 average colour integers, and nine
        /// length-prefixed strings, read and written in this order.
        /// </summary>
        public class DataBaseEntry
        {
            private DataBasePictureInformation pictureInformation = new DataBasePictureInformation();
            /// <summary>
            /// 3 * 8 * 8 = 192 values of 4 bytes each, 768 bytes per record.
            /// </summary>
            private const int averageColorsSize = 3 * 8 * 8;
            private int[] averageColors = new int[averageColorsSize];
            private DataBaseString firstName = new DataBaseString();
            private DataBaseString lastName = new DataBaseString();
            private DataBaseString ku = new DataBaseString();
            private DataBaseString author = new DataBaseString();
            private DataBaseString date = new DataBaseString();
            private DataBaseString source = new DataBaseString();
            private DataBaseString license = new DataBaseString();
            private DataBaseString fileName = new DataBaseString();
            private DataBaseString uniqueID = new DataBaseString();

            /// <summary>
            /// Returns the record's byte length: 17 for picture information, 768 for colours, and 2
            /// plus the text length for each string; with all nine strings empty that is 17 + 768 +
            /// 18 = 803.
            /// </summary>
            public long Read(BinaryReader indexReader)
            {
                long size = 0;

                size += this.pictureInformation.Read(indexReader);

                for (int i = 0; i < averageColorsSize; i++)
                {
                    this.averageColors[i] = indexReader.ReadInt32();
                    size += 4;
                }

                size += this.firstName.Read(indexReader);
                size += this.lastName.Read(indexReader);
                size += this.ku.Read(indexReader);
                size += this.author.Read(indexReader);
                size += this.date.Read(indexReader);
                size += this.source.Read(indexReader);
                size += this.license.Read(indexReader);
                size += this.fileName.Read(indexReader);
                size += this.uniqueID.Read(indexReader);

                return size;
            }

            public void ReadImageSize(FileStream dataStream)
            {
                this.pictureInformation.ReadImageSize(dataStream);
            }
            
            public override string ToString()
            {
                // Shows the stored file name string.
                return this.fileName.ToString();
            }

            /// <summary>
            /// Same order as Read, but the picture information now adds 8 bytes of width and
            /// height, so the 803-byte record from Read's example is written as 811 bytes.
            /// </summary>
            public void Write(BinaryWriter indexWriter)
            {
                this.pictureInformation.Write(indexWriter);

                for (int i = 0; i < averageColorsSize; i++)
                    indexWriter.Write(this.averageColors[i]);

                this.firstName.Write(indexWriter);
                this.lastName.Write(indexWriter);
                this.ku.Write(indexWriter);
                this.author.Write(indexWriter);
                this.date.Write(indexWriter);
                this.source.Write(indexWriter);
                this.license.Write(indexWriter);
                this.fileName.Write(indexWriter);
                this.uniqueID.Write(indexWriter);
            }
        }

        /// <summary>
        /// Locates a picture's bytes in the .dat file by offset and length and holds its dimensions
        /// once known.
        /// </summary>
        public class DataBasePictureInformation
        {
            /// <summary>
            /// -1 means the dimension is unknown; ReadImageSize decodes only while either is
            /// negative.
            /// </summary>
            private int height = -1;
            private byte pictureType;
            private long position;
            private long size;
            private int width = -1;

            /// <summary>
            /// The old layout holds only offset (8), length (8) and type (1), 17 bytes; width and
            /// height are not read here.
            /// </summary>
            public long Read(BinaryReader indexReader)
            {
                this.position = indexReader.ReadInt64();
                this.size = indexReader.ReadInt64();
                this.pictureType = indexReader.ReadByte();

                return 8 + 8 + 1;
            }

            public void ReadImageSize(FileStream dataStream)
            {
                if ((this.width < 0) | (this.height < 0))
                {
                    using (MemoryStream mStream = new MemoryStream())
                    {
                        // SetLength allocates a buffer of at least size bytes, and GetBuffer lets
                        // the file data be read straight into it; the stream position stays at 0,
                        // so FromStream decodes from the first byte.
                        mStream.SetLength(this.size);
                        dataStream.Seek(this.position, SeekOrigin.Begin);
                        dataStream.Read(mStream.GetBuffer(), 0, (int)this.size);
                        try
                        {
                            using (System.Drawing.Image image = System.Drawing.Image.FromStream(mStream))
                            {
                                this.width = image.Width;
                                this.height = image.Height;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.ShowMessageBox(string.Format("Error reading image from stream (position {0}, size {1}). Message: {2}", this.position, this.size, ex.Message), "Error reading image from stream", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }

            /// <summary>
            /// 25 bytes: the 17 read fields plus 4-byte width and 4-byte height.
            /// </summary>
            public void Write(BinaryWriter indexWriter)
            {
                indexWriter.Write(this.position);
                indexWriter.Write(this.size);
                indexWriter.Write(this.pictureType);
                indexWriter.Write(this.width);
                indexWriter.Write(this.height);
            }
        }

        /// <summary>
        /// An Int16 length prefix followed by that many raw bytes.
        /// </summary>
        public class DataBaseString
        {
            private short size;
            private byte[] text;

            /// <summary>
            /// A length of zero or less reads no bytes and leaves text null; the return is 2 plus
            /// the length, e.g. 5 for "abc".
            /// </summary>
            public long Read(BinaryReader indexReader)
            {
                this.size = indexReader.ReadInt16();
                if (this.size > 0)
                    this.text = indexReader.ReadBytes(this.size);

                return 2 + this.size;
            }

            /// <summary>
            /// Decodes the bytes as ASCII; a string with no bytes gives "".
            /// </summary>
            public override string ToString()
            {
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                return (this.text != null) ? encoding.GetString(this.text) : "";
            }

            /// <summary>
            /// Writes the same prefix and bytes that Read consumed, so strings pass through
            /// unchanged.
            /// </summary>
            public void Write(BinaryWriter indexWriter)
            {
                indexWriter.Write(this.size);
                if (this.size > 0)
                    indexWriter.Write(this.text);
            }
        }

        /// <summary>
        /// The 34-byte index header: one byte, 17 characters, 4-byte index version, 4-byte data
        /// version and an 8-byte double.
        /// </summary>
        public class FileHeader
        {
            private byte[] idxVersion;
            public byte[] IdxVersion
            {
                get { return this.idxVersion; }
                set { this.idxVersion = value; }
            }
            
            private byte[] datVersion;
            private double creationDate;
            private byte firstByte;
            private char[] headerDesc;

            /// <summary>
            /// Versions match only when lengths are equal and every byte is equal.
            /// </summary>
            private bool VersionEquals(byte[] version1, byte[] version2)
            {
                if (version1.Length == version2.Length)
                {
                    for (int i = 0; i < version1.Length; i++)
                    {
                        if (version1[i] != version2[i])
                            return false;
                    }
                }
                else
                    return false;

                return true;
            }
     
            public bool HasIdxVersion(byte[] version)
            {
                return this.VersionEquals(this.idxVersion, version);
            }

            public bool HasDatVersion(byte[] version)
            {
                return this.VersionEquals(this.datVersion, version);
            }

            public long Read(BinaryReader indexReader)
            {
                this.firstByte = indexReader.ReadByte();
                this.headerDesc = indexReader.ReadChars(17);
                this.idxVersion = indexReader.ReadBytes(4);
                this.datVersion = indexReader.ReadBytes(4);
                this.creationDate = indexReader.ReadDouble();

                // 1 + 17 + 4 + 4 + 8 = 34.
                return 1 + 17 + 4 + 4 + 8;
            }

            /// <summary>
            /// Writes the fields in Read's order, so the header is reproduced except for the index
            /// version the caller replaced.
            /// </summary>
            public void Write(BinaryWriter indexWriter)
            {
                indexWriter.Write(this.firstByte);
                indexWriter.Write(this.headerDesc);
                indexWriter.Write(this.idxVersion);
                indexWriter.Write(this.datVersion);
                indexWriter.Write(this.creationDate);
            }
        }
        #endregion ' Database Converter Specific Classes '
    }
    #endregion ' Window1.xaml '
}
