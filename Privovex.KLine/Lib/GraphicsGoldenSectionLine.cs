using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using Privovex.Models;
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
	/// <summary>
	/// 黄金分割线
	/// </summary>
	internal class GraphicsGoldenSectionLine : GraphicsBase
	{
		//Constructors
		public GraphicsGoldenSectionLine(PointToIndex startIndex, PointToIndex endIndex, Color objectColor)
			: this()
		{
			this.StartIndex = startIndex;
			this.EndIndex = endIndex;
			this.GraphicsLineWidth = 1;
			this.GraphicsObjectColor = objectColor;
		}
		public GraphicsGoldenSectionLine(Point start, Point end, double lineWidth, Color objectColor, double actualScale)
			: this()
		{
			Start = start;
			End = end;
			this.GraphicsLineWidth = lineWidth;
			this.GraphicsObjectColor = objectColor;
			this.GraphicsActualScale = actualScale;
		}

		/// <summary>
		/// 黄金分割点比例
		/// </summary>
		private readonly double[] scales = new double[] { 0.236, 0.382, 0.5, 0.618 };

		private readonly List<double> sectionList = new List<double>();

		public GraphicsGoldenSectionLine()
		{
			CurrentChartChangeType = GlobalDefines.ChartChangeMode.DrawGoldenSectionLine;
		}

		//Properties
		public override int HandleCount
		{
			get { return 2; }
		}

		//Methods
		public override void Draw(DrawingContext drawingContext)
		{
			if (drawingContext == null)
			{
				throw new ArgumentNullException("drawingContext");
			}
			CalculateY();
			Pen linePen = new Pen(new SolidColorBrush(ObjectColor), ActualLineWidth);
			Pen pen = new Pen(new SolidColorBrush(ObjectColor), ActualLineWidth) { DashStyle = DashStyles.Dash };
			// Solid lines mark the two prices and dashed lines the ratio levels, all spanning X 17
			// to 317.
			drawingContext.DrawLine(linePen, new Point(17, Start.Y), new Point(317, Start.Y));
			drawingContext.DrawLine(linePen, new Point(17, End.Y), new Point(317, End.Y));
			foreach (var section in sectionList)
			{
				drawingContext.DrawLine(pen, new Point(17, section), new Point(317, section));
			}
			base.Draw(drawingContext);
		}

		private void CalculateY()
		{
			// Cleared first so repeated draws do not pile up levels.
			sectionList.Clear();
			double height = End.Y - Start.Y;
			foreach (var scale in scales)
			{
				// Levels are measured from Start toward End: Start.Y 100 and End.Y 200 give 123.6,
				// 138.2, 150 and 161.8. A zero height stacks all four on Start.
				sectionList.Add(Start.Y + height * scale);
			}
		}

		public override bool Contains(Point point)
		{
			bool result = new LineGeometry(new Point(17, Start.Y), new Point(317, Start.Y)).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		|| new LineGeometry(new Point(17, End.Y), new Point(317, End.Y)).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point);
			// sectionList is filled only by Draw, so before the first draw only the two solid
			// lines can be hit.
			return sectionList.Aggregate(result, (current, section) => current || new LineGeometry(new Point(17, section), new Point(317, section)).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point));
		}

		public override PropertiesGraphicsBase CreateSerializedObject()
		{
			// return null to omit this object from serialization
			return null;
		}

		public override Point GetHandle(int handleNumber)
		{
			// Handle numbers start at one to make GetHandleRectangle work.  
			// Also See MakeHitTest()
			//因为只有首尾两个端点调整控件、
			// 所以我们只需要实现两个端点的获取方法，具体看Gorgon项目的GraphicLine类
			if (handleNumber == 1) return this.Start;
			// Any number other than 1 yields End.
			return End;
		}

		public override int MakeHitTest(Point point)
		{
			if (IsSelected)
			{
				// if there already is an item selected 
				// check first if they hit a handle.
				for (int i = 1; i <= HandleCount; i++)
				{
					// Handles take priority over the lines, as in the fan tool.
					if (GetHandleRectangle(i).Contains(point))
						//if they clicked on a handle
						return i; //return the current handle number
				}
			}
			if (Contains(point)) //no handle selected so check if we hit an item
				return 0;
			return -1;
		}

		/// <summary> 
		/// Checks if the rectangle passed in overlaps with this items contents. 
		/// 该函数是处理绘图对象和矩形相交的函数 
		/// </summary> 
		/// <returns>True if the rectangles overlap</returns> 
		public override bool IntersectsWith(Rect rectangle)
		{
			// Rect rejects a negative height, so the smaller Y is used as the top. The box covers
			// X 17 to 317 between the two prices, and equal Y values give a zero-height band.
			Rect position = Start.Y < End.Y ? new Rect(17, Start.Y, 300, End.Y - Start.Y) : new Rect(17, End.Y, 300, Start.Y - End.Y);
			return position.IntersectsWith(rectangle);
		}

		public override Cursor GetHandleCursor(int handleNumber)
		{
			switch (handleNumber)
			{
				//Since lines only have 2 handles we don't need to worry about the other
				// 鼠标在端点处由移动符号显示
				case 1:
				case 2:
					return Cursors.SizeAll;
				default:
					return HelperFunctions.DefaultCursor;
			}
		}
	}
}
