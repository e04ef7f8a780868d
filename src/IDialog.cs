/*
 * Minimal contract for a dialog that can be opened and closed.
 */
using UnityEngine;

public interface IDialog
{
    void Open();

    void Close();

}
