' Stand-in for the Microsoft Excel interop assembly (Microsoft.Office.Interop.Excel): no office suite can be
' driven here, so starting Excel fails as it does where Excel is not installed. Only the members the callers use.
Imports System.Runtime.InteropServices

Namespace Microsoft.Office.Interop.Excel

    Public Enum XlWBATemplate
        xlWBATWorksheet = -4167
    End Enum

    Public Enum XlSaveAsAccessMode
        xlNoChange = 1
    End Enum

    <ComImport, Guid("6F1B2C6E-4D0A-4C55-9B1E-2C7A8E5D3A01"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)>
    Public Interface _Application
        Sub Quit()
    End Interface

    ''' <summary>Excel itself: creating it throws, as COM does when Excel is not installed.</summary>
    Public Class Application
        Implements _Application

        Public Sub New()
            Throw New COMException("Microsoft Excel is not installed on this machine.", &H80040154)
        End Sub

        Public Property SheetsInNewWorkbook As Integer
        Public ReadOnly Property Workbooks As Workbooks

        Public Sub Quit() Implements _Application.Quit
        End Sub
    End Class

    <ComImport, Guid("6F1B2C6E-4D0A-4C55-9B1E-2C7A8E5D3A02"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)>
    Public Interface Workbooks
        ReadOnly Property Count As Integer
        Function Add(Optional Template As Object = Nothing) As Workbook
        Function Open(Filename As String, Optional UpdateLinks As Object = Nothing, Optional [ReadOnly] As Object = Nothing,
                      Optional Format As Object = Nothing, Optional Password As Object = Nothing, Optional WriteResPassword As Object = Nothing,
                      Optional IgnoreReadOnlyRecommended As Object = Nothing, Optional Origin As Object = Nothing, Optional Delimiter As Object = Nothing,
                      Optional Editable As Object = Nothing, Optional Notify As Object = Nothing, Optional Converter As Object = Nothing,
                      Optional AddToMru As Object = Nothing, Optional Local As Object = Nothing, Optional CorruptLoad As Object = Nothing) As Workbook
    End Interface

    <ComImport, Guid("6F1B2C6E-4D0A-4C55-9B1E-2C7A8E5D3A03"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)>
    Public Interface _Workbook
        Sub Close(Optional SaveChanges As Object = Nothing, Optional Filename As Object = Nothing, Optional RouteWorkbook As Object = Nothing)
    End Interface

    <ComImport, Guid("6F1B2C6E-4D0A-4C55-9B1E-2C7A8E5D3A04"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)>
    Public Interface Workbook
        Inherits _Workbook
        ReadOnly Property Name As String
        ReadOnly Property Worksheets As Sheets
        Sub Save()
        Sub SaveAs(Optional Filename As Object = Nothing, Optional FileFormat As Object = Nothing, Optional Password As Object = Nothing,
                   Optional WriteResPassword As Object = Nothing, Optional ReadOnlyRecommended As Object = Nothing, Optional CreateBackup As Object = Nothing,
                   Optional AccessMode As XlSaveAsAccessMode = XlSaveAsAccessMode.xlNoChange, Optional ConflictResolution As Object = Nothing,
                   Optional AddToMru As Object = Nothing, Optional TextCodepage As Object = Nothing, Optional TextVisualLayout As Object = Nothing,
                   Optional Local As Object = Nothing)
    End Interface

    <ComImport, Guid("6F1B2C6E-4D0A-4C55-9B1E-2C7A8E5D3A05"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)>
    Public Interface Sheets
        ReadOnly Property Count As Integer
        Default ReadOnly Property Item(Index As Object) As Object
        Function Add(Optional Before As Object = Nothing, Optional After As Object = Nothing, Optional Count As Object = Nothing, Optional Type As Object = Nothing) As Object
    End Interface

    <ComImport, Guid("6F1B2C6E-4D0A-4C55-9B1E-2C7A8E5D3A06"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)>
    Public Interface _Worksheet
        Property Name As String
        Sub Activate()
        ReadOnly Property Range(Cell1 As Object, Optional Cell2 As Object = Nothing) As Range
    End Interface

    <ComImport, Guid("6F1B2C6E-4D0A-4C55-9B1E-2C7A8E5D3A07"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)>
    Public Interface Worksheet
        Inherits _Worksheet
    End Interface

    <ComImport, Guid("6F1B2C6E-4D0A-4C55-9B1E-2C7A8E5D3A08"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)>
    Public Interface Range
        Property Value As Object
        Property NumberFormat As Object
    End Interface

End Namespace
