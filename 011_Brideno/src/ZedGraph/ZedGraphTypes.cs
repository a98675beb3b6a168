/*
 * Enums, a point struct and point-list interfaces for ZedGraph charts, covering alignment, axes,
 * bars, coordinates, fills, legends, layout, symbols and drawing order. Every enum here has
 * explicit values that count up from zero in declaration order. IPointList gives an indexed read
 * and a count. IPointListEdit adds a settable indexer plus add, remove and clear.
 */
using System;

namespace ZedGraph
{
    public enum AlignH
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum AlignP
    {
        Inside = 0,
        Center = 1,
        Outside = 2
    }

    public enum AlignV
    {
        Top = 0,
        Center = 1,
        Bottom = 2
    }

    public enum AxisType
    {
        Linear = 0,
        Log = 1,
        Date = 2,
        Text = 3,
        Ordinal = 4,
        DateAsOrdinal = 5,
        LinearAsOrdinal = 6,
        Exponent = 7
    }

    public enum BarBase
    {
        X = 0,
        Y = 1,
        Y2 = 2
    }

    public enum BarType
    {
        Cluster = 0,
        ClusterHiLow = 1,
        Overlay = 2,
        SortedOverlay = 3,
        Stack = 4,
        PercentStack = 5
    }

    public enum CoordType
    {
        ChartFraction = 0,
        PaneFraction = 1,
        AxisXYScale = 2,
        AxisXY2Scale = 3,
        XChartFractionYPaneFraction = 4,
        XPaneFractionYChartFraction = 5,
        XScaleYChartFraction = 6,
        XChartFractionYScale = 7,
        XChartFractionY2Scale = 8
    }

    /// <summary>
    /// Mutable struct of two public doubles; assignment copies both fields, so changing a copy
    /// leaves the source unchanged.
    /// </summary>
    public struct DataPoint
    {
        public double X;
        public double Y;
    }

    public enum DateUnit
    {
        Year = 0,
        Month = 1,
        Day = 2,
        Hour = 3,
        Minute = 4,
        Second = 5
    }

    public enum FillType
    {
        None = 0,
        Solid = 1,
        Brush = 2,
        GradientByX = 3,
        GradientByY = 4,
        GradientByZ = 5
    }

    /// <summary>
    /// Extends ICloneable, so every implementer must also supply Clone.
    /// </summary>
    public interface IPointList : ICloneable
    {
        PointPair this[int index] { get; }

        int Count { get; }
    }

    public interface IPointListEdit : IPointList, ICloneable
    {
        /// <summary>
        /// The new modifier hides IPointList's get-only indexer; code holding an IPointList
        /// reference sees only the getter.
        /// </summary>
        new PointPair this[int index] { get; set; }

        void Add(PointPair point);

        void Add(double x, double y);

        void RemoveAt(int index);

        void Clear();
    }

    public enum LegendPos
    {
        Top = 0,
        Left = 1,
        Right = 2,
        Bottom = 3,
        InsideTopLeft = 4,
        InsideTopRight = 5,
        InsideBotLeft = 6,
        InsideBotRight = 7,
        Float = 8,
        TopCenter = 9,
        BottomCenter = 10,
        TopFlushLeft = 11,
        BottomFlushLeft = 12
    }

    public enum LineType
    {
        Normal = 0,
        Stack = 1
    }

    public enum PaneLayout
    {
        ForceSquare = 0,
        SquareColPreferred = 1,
        SquareRowPreferred = 2,
        SingleRow = 3,
        SingleColumn = 4,
        ExplicitCol12 = 5,
        ExplicitCol21 = 6,
        ExplicitCol23 = 7,
        ExplicitCol32 = 8,
        ExplicitRow12 = 9,
        ExplicitRow21 = 10,
        ExplicitRow23 = 11,
        ExplicitRow32 = 12
    }

    public enum PerfDataType
    {
        Time = 0,
        Distance = 1,
        Velocity = 2,
        Acceleration = 3
    }

    public enum PieLabelType
    {
        Name_Value = 0,
        Name_Percent = 1,
        Name_Value_Percent = 2,
        Value = 3,
        Percent = 4,
        Name = 5,
        None = 6
    }

    public enum RenderModeType
    {
        ImageTag = 0,
        RawImage = 1
    }

    public enum SortType
    {
        YValues = 0,
        XValues = 1
    }

    public enum StepType
    {
        ForwardStep = 0,
        RearwardStep = 1,
        NonStep = 2
    }

    public enum SymbolType
    {
        Square = 0,
        Diamond = 1,
        Triangle = 2,
        Circle = 3,
        XCross = 4,
        Plus = 5,
        Star = 6,
        TriangleDown = 7,
        HDash = 8,
        VDash = 9,
        Default = 10,
        None = 11
    }

    /// <summary>
    /// The letter prefixes order the names from A_InFront to G_BehindAll, while the values run the
    /// other way, from 0 for G_BehindAll up to 6 for A_InFront.
    /// </summary>
    public enum ZOrder
    {
        G_BehindAll = 0,
        F_BehindChartFill = 1,
        E_BehindAxis = 2,
        D_BehindCurves = 3,
        C_BehindChartBorder = 4,
        B_BehindLegend = 5,
        A_InFront = 6
    }
}
