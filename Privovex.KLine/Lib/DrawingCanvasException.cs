/*
 * Exception for canvas save and load failures; the second constructor keeps the underlying
 * exception as InnerException.
 */
using System;

namespace Privovex.KLine.Lib
{
    /// <summary>
    /// 画布保存、载入失败
    /// </summary>
    public class DrawingCanvasException : Exception
    {
        public DrawingCanvasException(string message)
            : base(message)
        {
        }

        public DrawingCanvasException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
