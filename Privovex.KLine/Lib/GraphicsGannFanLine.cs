/*
 * Draws a fan of lines from Start through End and through points at fixed multiples of End's
 * vertical offset, each extended to a fixed X boundary, plus one vertical line and one horizontal
 * line through Start. Draw recalculates the fan points from the current Start and End, then
 * strokes them. Contains and MakeHitTest rely on the points from the most recent Draw. Both
 * endpoints serve as drag handles.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Privovex.Models;
using Privovex.KLine.Utilities;

namespace Privovex.KLine.Lib
{
	/// <summary>
	/// 江恩角度线
	/// </summary>
	internal class GraphicsGannFanLine : GraphicsBase
	{
		//Constructors
		public GraphicsGannFanLine(PointToIndex startIndex, PointToIndex endIndex, Color objectColor)
			: this()
		{
			this.StartIndex = startIndex;
			this.EndIndex = endIndex;
			this.GraphicsLineWidth = 1;
			this.GraphicsObjectColor = objectColor;
		}
		/// <summary>
		/// Takes pixel coordinates directly, unlike the index-based constructor, and also records
		/// the scale and line width.
		/// </summary>
		public GraphicsGannFanLine(Point start, Point end, double lineWidth, Color objectColor, double actualScale)
			: this()
		{
			Start = start;
			End = end;
			this.GraphicsLineWidth = lineWidth;
			this.GraphicsObjectColor = objectColor;
			this.GraphicsActualScale = actualScale;
		}
		public GraphicsGannFanLine()
		{
			// Both other constructors chain here, so every instance reports the Gann fan drawing
			// mode.
			CurrentChartChangeType = GlobalDefines.ChartChangeMode.DrawGannFanline;
		}

		/// <summary>
		/// 角度线自动计算出来的点
		/// </summary>
		private Point P0 { get; set; }

		/// <summary>
		/// P1 to P8 share End's X; their Y is Start.Y plus 8, 4, 3, 2, 1/2, 1/3, 1/4 and 1/8 times
		/// End's vertical offset from Start.
		/// </summary>
		private Point P1 { get; set; }

		private Point P2 { get; set; }

		private Point P3 { get; set; }

		private Point P4 { get; set; }

		private Point P5 { get; set; }

		private Point P6 { get; set; }

		private Point P7 { get; set; }

		private Point P8 { get; set; }

		/// <summary>
		/// P9 ends the vertical line through Start, and P10 ends the horizontal line through Start.
		/// </summary>
		private Point P9 { get; set; }

		private Point P10 { get; set; }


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
			// The points are rebuilt on every draw, so moving a handle reshapes the whole fan.
			CalculatePoint();
			Pen pen = new Pen(new SolidColorBrush(ObjectColor), ActualLineWidth);
			// All eleven lines share Start as their origin and one pen.
			drawingContext.DrawLine(pen, Start, P0);
			drawingContext.DrawLine(pen, Start, P1);
			drawingContext.DrawLine(pen, Start, P2);
			drawingContext.DrawLine(pen, Start, P3);
			drawingContext.DrawLine(pen, Start, P4);
			drawingContext.DrawLine(pen, Start, P5);
			drawingContext.DrawLine(pen, Start, P6);
			drawingContext.DrawLine(pen, Start, P7);
			drawingContext.DrawLine(pen, Start, P8);
			drawingContext.DrawLine(pen, Start, P9);
			drawingContext.DrawLine(pen, Start, P10);
			// The base drawing runs after the fan lines.
			base.Draw(drawingContext);
		}

		private void CalculatePoint()
		{
			//角度线的分度
			double perOne= End.Y - Start.Y;
			P0 = End;
			// Example: with Start (100,200) and End (150,180) the offset is -20, so P1 is (150,
			// 200 + 8 × -20) = (150, 40).
			P1 = new Point(P0.X, Start.Y + 1.0*8 * perOne);
			P2 = new Point(P0.X,  Start.Y + 1.0*4 * perOne);
			P3 = new Point(P0.X,  Start.Y + 1.0*3 * perOne);
			P4 = new Point(P0.X,  Start.Y + 1.0*2 * perOne);
			P5 = new Point(P0.X, Start.Y + 1.0 / 2 * perOne);
			P6 = new Point(P0.X, Start.Y + 1.0 / 3 * perOne);
			P7 = new Point(P0.X, Start.Y + 1.0 / 4 * perOne);
			P8 = new Point(P0.X, Start.Y + 1.0/8 * perOne);

			//平移角度线分度点到右边界
			P0 = GetLineEndPoint(P0);
			// Each ratio point keeps its slope from Start but moves to the boundary X. P0 is also
			// moved, so the 1:1 line extends past End.
			P1 = GetLineEndPoint(P1);
			P2 = GetLineEndPoint(P2);
			P3 = GetLineEndPoint(P3);
			P4 = GetLineEndPoint(P4);
			P5 = GetLineEndPoint(P5);
			P6 = GetLineEndPoint(P6);
			P7 = GetLineEndPoint(P7);
			P8 = GetLineEndPoint(P8);

			//绘制竖直线和水平线
			P9 = perOne > 0 ? new Point(Start.X, 243) : new Point(Start.X, 8);
			// The fixed Y for P9 depends on whether End is below Start. The fixed X for P10
			// depends on whether End lies to the right of Start.
			P10 = End.X - Start.X > 0 ? new Point(317, Start.Y) : new Point(17, Start.Y);
		}

		/// <summary>
		/// 求角度线在边界的点
		/// </summary>
		/// <param name="p">角度线</param>
		/// <returns>角度线在边界的点</returns>
		private Point GetLineEndPoint(Point p)
		{
			// Example: Start (100,200) and P5 (150,190) give a slope of -0.2. With End to the
			// right, tempX is 317, so the result is (317, -0.2 × 217 + 200) = (317, 156.6).
			int tempX = End.X > Start.X ? 317 : 17;//边界X坐标
			return new Point(tempX, ((p.Y - Start.Y) / (p.X - Start.X)) * (tempX - Start.X) + Start.Y);
		}

		public override bool Contains(Point point)
		{
			// Only the nine sloped lines to P0–P8 are tested, using the points from the last
			// CalculatePoint call. The lines to P9 and P10 are not hit-tested.
			return new System.Windows.Media.LineGeometry(Start, P0).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		 || new System.Windows.Media.LineGeometry(Start, P1).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		 || new System.Windows.Media.LineGeometry(Start, P2).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		 || new System.Windows.Media.LineGeometry(Start, P3).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		 || new System.Windows.Media.LineGeometry(Start, P4).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		 || new System.Windows.Media.LineGeometry(Start, P5).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		 || new System.Windows.Media.LineGeometry(Start, P6).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		 || new System.Windows.Media.LineGeometry(Start, P7).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point)
		 || new System.Windows.Media.LineGeometry(Start, P8).StrokeContains(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth), point);
		}

		public override PropertiesGraphicsBase CreateSerializedObject()
		{
			// return null to omit this object from serialization
			return null;
		}

		/// <summary>
		/// Handle 1 maps to Start, and any other number maps to End.
		/// </summary>
		public override Point GetHandle(int handleNumber)
		{
			// Handle numbers start at one to make GetHandleRectangle work.  
			// Also See MakeHitTest()
			//因为只有首尾两个端点调整控件、
			// 所以我们只需要实现两个端点的获取方法，具体看Gorgon项目的GraphicLine类
			if (handleNumber == 1) return this.Start;
			return End;
		}

		/// <summary>
		/// Returns a handle number when a handle is hit on a selected object. It returns 0 for a
		/// hit on the lines and -1 for a miss.
		/// </summary>
		public override int MakeHitTest(Point point)
		{
			if (IsSelected)
			{
				// if there already is an item selected 
				// check first if they hit a handle.
				for (int i = 1; i <= HandleCount; i++)
				{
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
			//这个函数处理绘图对象和一个矩形相交的处理，对于Line类来说，就是一个空间点集和
			//另一个空间点集的交集操作，为了进行相关的逻辑判断，我们定义一个矩形，
			//然后定义一个Geometry类，通过这两者的交集，来判断直线是否和矩形相交
			RectangleGeometry rectGeometry = new RectangleGeometry(rectangle);
			// Only the Start–End segment, widened by LineHitTestWidth, is intersected with the
			// rectangle. The extended fan lines are not included.
			LineGeometry line = new LineGeometry(Start, End);

			PathGeometry linePathGeometry = line.GetWidenedPathGeometry(new Pen(System.Windows.Media.Brushes.Black, LineHitTestWidth));
			PathGeometry hitTestIntersection = Geometry.Combine(rectGeometry, linePathGeometry,
				GeometryCombineMode.Intersect, null);
			return (!hitTestIntersection.IsEmpty());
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
