/*
 * Burns a list of media items to one optical drive as an ISO 9660 plus Joliet data session through
 * the IMAPI2 COM interfaces. The constructor finds the recorder whose first volume path matches
 * the given drive. Burn then starts a BackgroundWorker, whose DoWork opens its own recorder from
 * the stored ID, imports any existing session, builds the image, writes it and ejects the disc.
 * Both COM progress callbacks fill one shared BurnData and report it to callers through
 * OnProgress, and OnCompleted receives 0 on success or -1 on failure. Cancel only raises a flag
 * that the image and write callbacks check.
 */
using IMAPI2.Interop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using IMAPI2.MediaItem;
using log4net;

namespace SoundBox2014.CDBurn
{
	sealed internal class Burner : IDisposable
	{
		/// <summary>
		/// True from Burn until RunWorkerCompleted, so any Burn call made in that span is ignored.
		/// </summary>
		bool _burning;
		readonly BackgroundWorker _worker;
		/// <summary>
		/// The recorder found by the constructor; only Supported uses it and Dispose releases it,
		/// because DoWork opens a separate recorder from _uniqueRecorderId.
		/// </summary>
		MsftDiscRecorder2 _cdRecorder;
		string _uniqueRecorderId;

		public delegate void OnProgressEvent(BurnData bd);
		public delegate void OnCompletedEvent(int result);
		public OnProgressEvent OnProgress { get; set; }
		public OnCompletedEvent OnCompleted { get; set; }

		/// <summary>
		/// One object is reused for every progress report, so handlers get the same instance each
		/// time, and its fields can change after an OnProgress call returns.
		/// </summary>
		readonly BurnData _burnData;
		bool _forceMediaClosed;
		List<IMediaItem> _filesToBurn;

		static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// If no drive matches, _uniqueRecorderId stays null and Supported is false.
		/// </summary>
		public Burner(string driveVolume)
		{
			InitOpticalDrive(driveVolume);

			_worker = new BackgroundWorker();
			_worker.DoWork += FWorker_DoWork;
			_worker.WorkerReportsProgress = true;
			_worker.WorkerSupportsCancellation = true;
			_worker.ProgressChanged += FWorker_ProgressChanged;
			_worker.RunWorkerCompleted += FWorker_RunWorkerCompleted;

			_burnData = new BurnData {uniqueRecorderId = _uniqueRecorderId};
		}

		/// <summary>
		/// Result is unboxed as int, which relies on DoWork setting it on every path: 0 after a
		/// write, -1 after a failed image build or any caught exception.
		/// </summary>
		void FWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			_burning = false;
			OnCompleted?.Invoke((int)e.Result);
		}

		void FWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			OnProgress?.Invoke((BurnData) e.UserState);
		}

		void FWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			MsftDiscRecorder2 discRecorder = null;
			MsftDiscFormat2Data discFormatData = null;

			try
			{
				discRecorder = new MsftDiscRecorder2();
				var burnData = (BurnData)e.Argument;
				discRecorder.InitializeDiscRecorder(burnData.uniqueRecorderId);

				discFormatData = new MsftDiscFormat2Data
				{
					Recorder = discRecorder,
					ClientName = @"SoundBox",
					ForceMediaToBeClosed = _forceMediaClosed
				};

				// SDK Documentation says Burn Verification should be automatic, but it's not
				((IBurnVerification)discFormatData).BurnVerificationLevel = IMAPI_BURN_VERIFICATION_LEVEL.IMAPI_BURN_VERIFICATION_NONE;

				object[] multisessionInterfaces = null;
				// Only a disc that already holds data supplies its previous sessions, so the new
				// image can import them and be written as an added session rather than replacing
				// them.
				if (!discFormatData.MediaHeuristicallyBlank)
				{
					multisessionInterfaces = discFormatData.MultisessionInterfaces;
				}

				// Create data stream:
				if (!CreateMediaFileSystem(discRecorder, multisessionInterfaces, out var dataStream))
				{
					// A cancelled or failed image build means nothing is written and the disc is
					// not ejected.
					e.Result = -1;
					return;
				}

				// Hooked only for the write itself and unhooked in the finally below, so progress
				// from this format object stops once Write returns.
				discFormatData.Update += discFormatData_Update;

				// write stream to disc:
				try
				{
					discFormatData.Write(dataStream);
					e.Result = 0;
				}
				finally
				{
					if (dataStream != null && Marshal.IsComObject(dataStream))
					{
						Marshal.FinalReleaseComObject(dataStream);
					}

					discFormatData.Update -= discFormatData_Update;
					// Runs after both a successful and a failed write; a write exception still
					// reaches the outer catch and yields -1.
					discRecorder.EjectMedia();
				}

				return;
			}
			catch (Exception ex)
			{
				SoundBoxEventLog.WriteEventLogError(ex.ToString());
				e.Result = -1;
				return;
			}
			finally
			{
				// Releases these COM objects whatever the outcome; the data stream was already
				// released in the inner finally.
				if (discRecorder != null && Marshal.IsComObject(discRecorder))
				{
					Marshal.ReleaseComObject(discRecorder);
				}

				if (discFormatData != null && Marshal.IsComObject(discFormatData))
				{
					Marshal.ReleaseComObject(discFormatData);
				}
			}
		}

		void discFormatData_Update([MarshalAs(UnmanagedType.IDispatch), In]object sender, [MarshalAs(UnmanagedType.IDispatch), In]object progress)
		{
			// A pending Cancel stops the write from inside this callback, which runs during Write
			// on the worker thread.
			if (_worker.CancellationPending)
			{
				((IDiscFormat2Data)sender).CancelWrite();
				return;
			}

			var p = (IDiscFormat2DataEventArgs)progress;

			_burnData.task = BURN_MEDIA_TASK.BURN_MEDIA_TASK_WRITING;

			// Update current status:
			_burnData.elapsedTime = p.ElapsedTime;
			_burnData.remainingTime = p.RemainingTime;
			_burnData.totalTime = p.TotalTime;
			_burnData.currentAction = p.CurrentAction;
			_burnData.startLba = p.StartLba;
			_burnData.sectorCount = p.SectorCount;
			_burnData.lastReadLba = p.LastReadLba;
			_burnData.lastWrittenLba = p.LastWrittenLba;
			_burnData.totalSystemBuffer = p.TotalSystemBuffer;
			_burnData.usedSystemBuffer = p.UsedSystemBuffer;
			_burnData.freeSystemBuffer = p.FreeSystemBuffer;

			// The percentage is 0 throughout writing; callers read the timing and LBA fields of
			// BurnData instead.
			_worker.ReportProgress(0, _burnData);
		}

		/// <summary>
		/// Returns false with a null stream when cancelled or on a COMException; any other
		/// exception reaches the catch in DoWork.
		/// </summary>
		bool CreateMediaFileSystem(IDiscRecorder2 discRecorder, object[] multisessionInterfaces, out System.Runtime.InteropServices.ComTypes.IStream dataStream)
		{
			MsftFileSystemImage fileSystemImage = null;

			try
			{
				fileSystemImage = new MsftFileSystemImage();
				fileSystemImage.ChooseImageDefaults(discRecorder);

				fileSystemImage.FileSystemsToCreate = FsiFileSystems.FsiFileSystemISO9660 | FsiFileSystems.FsiFileSystemJoliet;

				// The volume label is the current date formatted with underscores between year,
				// month and day.
				fileSystemImage.VolumeName = DateTime.Now.ToString(@"yyyy_MM_dd");
				fileSystemImage.Update += fileSystemImage_Update;

				if (multisessionInterfaces != null)
				{
					fileSystemImage.MultisessionInterfaces = multisessionInterfaces;
					fileSystemImage.ImportFileSystem();
				}

				IFsiDirectoryItem rootItem = fileSystemImage.Root;

				foreach (var item in _filesToBurn)
				{
					// Cancellation is checked between items, so an item already being added
					// finishes first.
					if (_worker.CancellationPending) break;
					item.AddToFileSystem(rootItem);
				}

				fileSystemImage.Update -= fileSystemImage_Update;

				if (_worker.CancellationPending)
				{
					dataStream = null;
					return false;
				}

				// The stream is taken before the finally block releases fileSystemImage.
				dataStream = fileSystemImage.CreateResultImage().ImageStream;
			}
			catch (COMException)
			{
				dataStream = null;
				return false;
			}
			finally
			{
				if (fileSystemImage != null && Marshal.IsComObject(fileSystemImage))
				{
					Marshal.ReleaseComObject(fileSystemImage);
				}
			}
			return true;
		}

		void fileSystemImage_Update([MarshalAs(UnmanagedType.IDispatch), In]object sender, [MarshalAs(UnmanagedType.BStr), In]string currentFile, [In]int copiedSectors, [In]int totalSectors)
		{
			// Given the information from the file system image,
			// calculate the % complete:
			int percentProgress = 0;

			if (copiedSectors > 0 && totalSectors > 0)
			{
				// Example: 250 of 1000 sectors gives 25; if either count is 0 the report shows 0.
				percentProgress = (copiedSectors * 100) / totalSectors;
			}

			// Calls without a file name report nothing, not even the percentage.
			if (string.IsNullOrEmpty(currentFile))
				return;

			// Update current status:
			var f = new System.IO.FileInfo(currentFile);
			// statusMessage is set only here, so during writing it still holds the last file
			// message.
			_burnData.statusMessage = "Adding \"" + f.Name + "\" to image...";
			_burnData.task = BURN_MEDIA_TASK.BURN_MEDIA_TASK_FILE_SYSTEM;

			_worker.ReportProgress(percentProgress, _burnData);
		}

		#region public properties

		public bool Burning => _burning;

		public bool Supported => _cdRecorder != null;

		#endregion

		#region Public Methods

		/// <summary>
		/// The list is kept by reference and enumerated on the worker thread while the image is
		/// built, so it should stay unchanged until OnCompleted.
		/// </summary>
		public void Burn(List<IMediaItem> files, bool closeCD)
		{
			// A call made while a burn is running returns before it can change the close-media
			// flag of that burn, which reads it on the worker thread.
			if (_burning) return;
			_forceMediaClosed = closeCD;

			_filesToBurn = files;
			_burning = true;
			_worker.RunWorkerAsync(_burnData);
		}

		/// <summary>
		/// Lists the first volume path of each recorder that has one; for example, two drives where
		/// one has no volume give one entry. On a COMException the error is logged and the volumes
		/// found so far are returned.
		/// </summary>
		public static string[] GetCDWriterVolumes()
		{
			var volumes = new List<string>();
			MsftDiscMaster2 discMaster = null;

			try
			{
				discMaster = new MsftDiscMaster2();
				if (discMaster.IsSupportedEnvironment)
				{
					for (var index = 0; index < discMaster.Count; index++)
					{
						var uniqueRecorderId = discMaster[index];
						MsftDiscRecorder2 discRecorder = new MsftDiscRecorder2();
						discRecorder.InitializeDiscRecorder(uniqueRecorderId);

						if (!discRecorder.VolumePathNames.Any()) continue;
						
						var volume = discRecorder.VolumePathNames[0].ToString();
						if (!string.IsNullOrEmpty(volume))
						{
							volumes.Add(volume);
						}
					}
				}
			}
			catch (COMException ex)
			{
				_log.Error(ex);
			}
			finally
			{
				if (discMaster != null && Marshal.IsComObject(discMaster))
				{
					Marshal.ReleaseComObject(discMaster);
				}
			}

			return volumes.ToArray();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Takes the first recorder whose first volume path equals driveVolume, ignoring case; a
		/// COMException leaves both fields unset.
		/// </summary>
		void InitOpticalDrive(string driveVolume)
		{
			MsftDiscMaster2 discMaster = null;

			try
			{
				discMaster = new MsftDiscMaster2();

				if (discMaster.IsSupportedEnvironment)
				{
					for (var index = 0; index < discMaster.Count; index++)
					{
						var uniqueRecorderId = discMaster[index];

						MsftDiscRecorder2 discRecorder = new MsftDiscRecorder2();
						discRecorder.InitializeDiscRecorder(uniqueRecorderId);

						if (!discRecorder.VolumePathNames.Any()) continue;
						
						var volume = discRecorder.VolumePathNames[0].ToString();
						if (string.IsNullOrEmpty(volume) || !volume.Equals(driveVolume, StringComparison.OrdinalIgnoreCase)) continue;
						
						_uniqueRecorderId = uniqueRecorderId;
						_cdRecorder = discRecorder;
						break;
					}
				}
			}
			catch (COMException)
			{
			}
			finally
			{
				if (discMaster != null && Marshal.IsComObject(discMaster))
				{
					Marshal.ReleaseComObject(discMaster);
				}
			}
		}

		/// <summary>
		/// Releases the recorder found at construction and the worker; DoWork releases the COM
		/// objects of a burn itself.
		/// </summary>
		public void Dispose()
		{
			if (_cdRecorder != null && Marshal.IsComObject(_cdRecorder))
			{
				Marshal.ReleaseComObject(_cdRecorder);
			}

			_worker.Dispose();
		}

		/// <summary>
		/// Only requests cancellation, which takes effect at the next item in CreateMediaFileSystem
		/// or at the next write Update; OnCompleted still follows.
		/// </summary>
		public void Cancel()
		{
			_worker.CancelAsync();
		}

		#endregion
	}
}
