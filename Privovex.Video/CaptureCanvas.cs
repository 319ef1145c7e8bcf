using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Privovex.Video
{
	public class CaptureCanvas : Canvas
	{
		#region Private data members

		private readonly VisualCollection graphicsList;

		#endregion

		#region Constructor

		public CaptureCanvas()
		{
			// Passing this canvas as parent makes each added visual its visual child, which the
			// count and child overrides rely on.
			this.graphicsList = new VisualCollection(this);
			this.MouseLeftButtonUp += new MouseButtonEventHandler(this.CaptureCanvas_MouseLeftButtonUp);
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Derived class must override this to support Visual children.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get
			{
				// Only visuals in the graphics list are reported as visual children.
				return this.graphicsList.Count;
			}
		}

		/// <summary>
		/// 图形集合
		/// </summary>
		public VisualCollection GraphicsList
		{
			get
			{
				return this.graphicsList;
			}
		}

		#endregion

		#region Protected Methods/Events

		/// <summary>
		/// 鼠标左键抬起时进行命中测试
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CaptureCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Point mousePos = e.GetPosition((UIElement)sender);

			// Hit testing starts at the canvas itself, so any listed visual under the pointer can
			// be reported.
			VisualTreeHelper.HitTest(this, null,
				new HitTestResultCallback(this.HitTestCallback),
				new PointHitTestParameters(mousePos));
		}

		public HitTestResultBehavior HitTestCallback(HitTestResult result)
		{
			// Exact type match: types derived from DrawingVisual are left unchanged.
			if (result.VisualHit.GetType() == typeof(DrawingVisual))
			{
				((DrawingVisual)result.VisualHit).Opacity = 1d;
			}
			// Stopping after the first result means only the topmost visual hit is handled.
			return HitTestResultBehavior.Stop;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Add visual to the graphicsList.
		/// </summary>
		/// <param name="visual"> the visual to be added.</param>
		public void AddVisual(Visual visual)
		{
			this.graphicsList.Add(visual);
		}

		/// <summary>
		/// Remove visual from the graphicsList.
		/// </summary>
		/// <param name="visual"> the visual to be removed.</param>
		public void RemoveVisual(Visual visual)
		{
			this.graphicsList.Remove(visual);
		}

		/// <summary>
		/// Derived class must override this to support Visual children.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		protected override Visual GetVisualChild(int index)
		{
			if (index < 0 || index >= this.graphicsList.Count)
			{
				throw new System.ArgumentOutOfRangeException("index");
			}

			return this.graphicsList[index];
		}

		#endregion
	}
}
