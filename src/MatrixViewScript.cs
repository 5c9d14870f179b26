/*
 * Formation screen over an array of slots indexed by cell. Awake makes this the shared Instance
 * and gives each slot this screen as its parent and its index as its cell, so matrix must be
 * filled before the object first becomes active.
 */
using UnityEngine;

/// <summary>
/// 布阵界面：matrix[i] 是第i格
/// </summary>
public class MatrixViewScript : ComponentViewer
{
    public static MatrixViewScript Instance { get; private set; }

    public MatrixItemViewScript[] matrix;
    public UILabel labelTip;

    //下一个开启的阵位和开启条件
    public int NextSite { get; set; }
    public string NextRequire { get; set; }

    void Awake()
    {
        Instance = this;
        for (int i = 0; i < matrix.Length; i++)
        {
            matrix[i].ParentViewer = this;
            matrix[i].Cell = (byte)i;
        }
    }

    //主阵上的武将数
    public int GetMatrixPlayers()
    {
        int count = 0;
        // Counts only cells 0 to 8, the main formation; support cells 9 to 11 are left out.
        for (int i = 0; i < 9; i++)
        {
            if (matrix[i].GeneralListItemViewer != null)
            {
                count++;
            }
        }
        return count;
    }

    public void appendTip(string text, int type)
    {
        // Replaces the previous tip instead of adding to it.
        labelTip.text = text;
    }

    public void PutGeneralFromListToMatrix(GeneralListItemViewScript givs, MatrixItemViewScript slot)
    {
        slot.InMatrix(givs, true);
    }

    //武将离开原来的阵位
    public void PutGeneralFromMatrixToMatrix(GeneralListItemViewScript givs, MatrixItemViewScript slot)
    {
        // Precondition: the general is already on the formation, so its Cell is a valid index into
        // matrix.
        matrix[givs.Response.Cell].GeneralListItemViewer = null;
        slot.InMatrix(givs, true);
    }

    void InitMatrixCell(byte cell)
    {
        matrix[cell].GeneralListItemViewer = null;
    }
}
