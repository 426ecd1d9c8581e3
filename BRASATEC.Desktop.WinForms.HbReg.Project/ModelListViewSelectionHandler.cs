namespace BRASATEC.Desktop.WinForms.HbReg.Project
{

    /////////////////////////////////////////////////////////////////////////////
    // Delegate Declarations
    /////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// The ModelListViewSelectionHandler is called when an item is selected on the Model List View.
    /// </summary>
    /// <param name="var">The index of the selected item.</param>
    public delegate void ModelListViewSelectionHandler(int var);
}
