using System;

/// <summary>
/// Контрол для плагина Исполнительных механизмов
/// </summary>
public interface ILornelioSetZeroControl
{
	/// <summary>
	/// Both events carry plain EventArgs, so handlers get no extra data.
	/// </summary>
	event EventHandler<EventArgs> SetZeroClicked;
	event EventHandler<EventArgs> ClearZeroClicked;
}
