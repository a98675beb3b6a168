using Brideno.HorizProcessors;
using Brideno.Registration;
using System;

namespace Brideno
{
    /// <summary>
    /// Main registration panel: a depth cursor, scrolling, and drawing of planshet data and the
    /// table.
    /// </summary>
    public interface IMainReg3Panel
    {
        bool ShowTable { get; set; }
        DepthCursor CursorPosition { get; }
        /// <summary>
        /// The cursor depth is an int here, while JumpToDepth takes a long.
        /// </summary>
        void SetCursor(int depth);
        void RemoveCursor();
        event EventHandler<EventArgs> CursorRemoved;
        event EventHandler<SetCursorEventArgs> CursorWasSet;
        bool TableVisible { get; set; }
        bool DepthScrollBarEnabled { get; set; }
        void JumpToDepth(long depth);
        void Render();
        void CalcDScrollBarMaxMin();
        void SetResolution(int res);
        UnitConvert UnitConvert { get; set; }
        bool Registring { get; set; }
        int DepthPosition { get; set; }
        PlanshColorSettings ColorSettings { get; set; }
        RecSession RecordSession { get; set; }
        Planshet Planshet { get; set; }
        DepthDiapason DepthDiapason { get; }
        int Scrollig { get; set; }

        /// <summary>
        /// Вот этот вызов - очень узкое место, и при регистрации, когда каждый такт так срабатывает возникали тормоза во вкладках плагинов. Когда же порисовать кривую, а когда только регистрировать.
        /// Понятно, что во вкладке планшета сразу и считать хочется и регистрировать, но это перерисовка. А так, как получится.
        /// </summary>
        /// <param name="osr"></param>
        /// <param name="s"></param>
        void DrawData(OneStepRecord osr, RecSession s);
        /// <summary>
        /// The overload with rebuild decides whether the table is rebuilt or only redrawn.
        /// </summary>
        void RenderTablePane();
        void RenderTablePane(bool rebuild);
        void DrawDataToTable(OneStepRecord osr);
        void ResetTablePane();
        void SetDepthScrollBarEnabled(bool enabled);
    }
}
