using IMAPI2.Interop;

namespace SoundBox2014.CDBurn
{
	/// <summary>
	/// The stage a burn is in: building the file-system image, then writing it to the disc.
	/// </summary>
	internal enum BURN_MEDIA_TASK
	{
		BURN_MEDIA_TASK_FILE_SYSTEM,
		BURN_MEDIA_TASK_WRITING
	}

	/// <summary>
	/// Progress of one burn as Burner reports it: the recorder, the stage, a status line while files
	/// are added to the image, and IMAPI's write figures (times in seconds, positions in sectors).
	/// </summary>
	internal class BurnData
	{
		public string uniqueRecorderId;
		public string statusMessage;
		public BURN_MEDIA_TASK task;
		public long elapsedTime;
		public long remainingTime;
		public long totalTime;
		public IMAPI_FORMAT2_DATA_WRITE_ACTION currentAction;
		public long startLba;
		public long sectorCount;
		public long lastReadLba;
		public long lastWrittenLba;
		public long totalSystemBuffer;
		public long usedSystemBuffer;
		public long freeSystemBuffer;
	}
}
