/*
 * Holds a view model for each stored procedure, attaches their parameters and runs batch code
 * generation over them. Each loading constructor builds one VMStoredProcItem per source item, then
 * filters a single full parameter list to attach each procedure's own parameters. GenerateFiles
 * resets the file lists and flags, calls Generate on each selected procedure with the shared
 * GenSettings, and collects the file names each one reports. It then sets the file count and the
 * all-succeeded flags. The property setters raise a change notification only when the new value
 * differs from the stored one.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using ObjectExtensions;
using EntityFactory.Database;
using EntityFactory.Models;
using EntityFactory.Common;

namespace EntityFactory.ViewModels
{
	public class VMStoredProcItems : ObservableCollection<VMStoredProcItem>
	{
		protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		public VMAppSettings AppSettings { get { return VMAppSettings.Settings; } }

		#region instance variables
		private int fileCount = 0;

		private ObservableCollection<string> modelFiles = null;

		private ObservableCollection<string> viewmodelFiles = null;

		private bool modelsGenerated = false;
		private bool viewmodelsGenerated = false;

		private GeneratorSettings genSettings = null;
		#endregion instance variables

		#region properties
		public int FileCount
		{
			get { return this.fileCount; }
			set
			{
				if (value != this.fileCount)
				{
					this.fileCount = value;
					NotifyPropertyChanged("FileCount");
				}
			}
		}
		public ObservableCollection<string> ModelFiles
		{
			get { return this.modelFiles; }
			set
			{
				if (value != this.modelFiles)
				{
					this.modelFiles = value;
					this.NotifyPropertyChanged();
				}
			}
		}
		public ObservableCollection<string> ViewmodelFiles
		{
			get { return this.viewmodelFiles; }
			set
			{
				if (value != this.viewmodelFiles)
				{
					this.viewmodelFiles = value;
					this.NotifyPropertyChanged();
				}
			}
		}

		public bool ModelsGenerated
		{
			get { return this.modelsGenerated; }
			set
			{
				if (value != this.modelsGenerated)
				{
					this.modelsGenerated = value;
					this.NotifyPropertyChanged();
				}
			}
		}

		public bool ViewmodelsGenerated
		{
			get { return this.viewmodelsGenerated; }
			set
			{
				if (value != this.viewmodelsGenerated)
				{
					this.viewmodelsGenerated = value;
					this.NotifyPropertyChanged();
				}
			}
		}

		public GeneratorSettings GenSettings
		{
			get
			{
				return this.genSettings;
			}
			set
			{
				if (value != this.genSettings)
				{
					this.genSettings = value;
					this.NotifyPropertyChanged();
				}
			}
		}
		#endregion properties

		#region constructors
		public VMStoredProcItems(string connStr) : base()
		{
			StoredProcItems sourceItems = new StoredProcItems();

			foreach (var sourceItem in sourceItems)
			{
				this.Add(new VMStoredProcItem(sourceItem));
			}

			// populate ALL parameters for all stored procs and attach a collection of each to the proc it belongs to
			VMParameterItems parameterItems = new VMParameterItems();
			foreach (var procItem in this)
			{
				// A parameter is attached only when both its schema ID and its procedure object ID
				// match. For example, one with SchemaID 1 and ProcObjectID 42 goes only to the
				// procedure with SchemaID 1 and ItemID 42.
				var items = parameterItems.Where(x => x.SchemaID == procItem.SchemaID).Where(x => x.ProcObjectID == procItem.ItemID).ToList();

				procItem.Parameters.AddRange(items);
			}

			this.GenSettings = new GeneratorSettings();
		}

		/// <summary>
		/// With init false the collection stays empty but still gets generator settings, so
		/// GenerateFiles runs nothing and leaves both flags false.
		/// </summary>
		public VMStoredProcItems(bool init = true) : base()
		{
			if (init)
			{
				StoredProcItems sourceItems = new StoredProcItems();

				foreach (var sourceItem in sourceItems)
				{
					this.Add(new VMStoredProcItem(sourceItem));
				}

				// populate ALL parameters for all stored procs and attach a collection of each to the proc it belongs to
				VMParameterItems parameterItems = new VMParameterItems();
				foreach (var procItem in this)
				{
					var items = parameterItems.Where(x => x.SchemaID == procItem.SchemaID).Where(x => x.ProcObjectID == procItem.ItemID).ToList();
					procItem.Parameters.AddRange(items);
				}
			}

			this.GenSettings = new GeneratorSettings();
		}
		#endregion constructors

		#region methods
		public void GenerateFiles(bool onlyDataProcs)
		{
			// Results are cleared first so that counts and flags reflect only this run.
			this.FileCount = 0;

			this.ModelFiles = new ObservableCollection<string>();
			this.ViewmodelFiles = new ObservableCollection<string>();
			this.ModelsGenerated = false;
			this.ViewmodelsGenerated = false;

			foreach (var item in this)
			{
				// Procedures that are not visible are skipped, and they are also left out of the
				// processed count below.
				if (onlyDataProcs)
				{// if onlyDataProcs is flagged on, only process rows that are visible, i.e.,
					// procs that are returning DATA.
					if (!((WpfCommon.Notifiable)item).IsVisible)
					{
						continue;
					}
				}

				// Every procedure shares the same settings object, and Generate may execute the
				// stored procedure against the database.
				item.Generate(this.genSettings);

				if (item.ModelGenerated)
				{
					this.ModelFiles.Add(item.ModelFileName);
				}
				if (item.ViewmodelGenerated)
				{
					this.ViewmodelFiles.Add(item.ViewmodelFileName);
				}

				// Notifications go out per procedure so bound views update as each file name is
				// added.
				this.NotifyPropertyChanged("ModelFiles");
				this.NotifyPropertyChanged("ViewmodelFiles");
			}

			// A flag is true only when every processed procedure produced that kind of file. For
			// example, with 3 processed and 2 model files, ModelsGenerated stays false, and with 0
			// processed both flags are false.
			int processed = onlyDataProcs ? this.Count(x => x.IsVisible) : this.Count;
			this.FileCount = this.ModelFiles.Count + this.ViewmodelFiles.Count;
			this.ModelsGenerated = processed > 0 && this.ModelFiles.Count == processed;
			this.ViewmodelsGenerated = processed > 0 && this.ViewmodelFiles.Count == processed;
		}
		#endregion methods
	}
}
