/*
 * Exposes a polyline's points as a list of PointF values.
 */
using System.Collections.Generic;
using WellaVik.Common.Drawings;

namespace WellaVik.UiController
{
    public interface IPolyLine
    {
        IList<PointF> Points { get; }
    }
}
