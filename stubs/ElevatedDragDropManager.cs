// Stand-in for the ElevatedDragDropManager helper (drag and drop into an elevated process through
// Windows message filters). There is no elevation here: nothing is dropped through it.
using System;

public class ElevatedDragDropArgs : EventArgs
{
    public IntPtr HWnd { get; set; }

    public System.Collections.Generic.List<string> Files { get; set; }
}

public class ElevatedDragDropManager
{
    public static readonly ElevatedDragDropManager Instance = new ElevatedDragDropManager();

    public event EventHandler<ElevatedDragDropArgs> ElevatedDragDrop;

    public void EnableDragDrop(IntPtr hWnd)
    {
    }
}
