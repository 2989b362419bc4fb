/*
 * Abstract base for renderers drawing into the Grid given to its constructor; MonitorChanged
 * stores whether the monitor is shared.
 */
using System.Windows.Controls;

namespace SoundBox2014.VisualRenderers
{
	abstract class BaseRenderer
	{
		protected readonly Grid _grid;
		bool _sharingMonitorWithSoundBox;

		public abstract void Hide();
		public abstract void Show();

		protected BaseRenderer(Grid grid)
		{
			_grid = grid;
		}

		public virtual void MonitorChanged(bool sharingWithSoundBox)
		{
			_sharingMonitorWithSoundBox = sharingWithSoundBox;
		}
	}
}
