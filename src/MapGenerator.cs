/*
 * Builds a block level from a CSV text asset and is run from the editor context menu. Each CSV row
 * is one depth slice of one layer: row r lies in layer r / fieldLength at depth r % fieldLength,
 * and each comma-separated column is a position across the width. Cells "1" and "2" become desert
 * or rock pieces whose prefab and rotation depend on which side neighbours are also solid; pieces
 * enclosed on all 26 sides are skipped. Pairs of "3" cells in the same column and depth become one
 * tall box collider. Every generated object is parented under parentObj, which the debug delete
 * clears.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Cinemachine;

using DG.Tweening;

public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// Label used only in the debug log messages for generating and deleting.
    /// </summary>
    [SerializeField]
    private string INFO;
    [SerializeField]
    Transform parentObj;
    [SerializeField]
    GameObject[] rockBlockObj = new GameObject[0];
    [SerializeField]
    GameObject[] desertBlockObj = new GameObject[0];
    /// <summary>
    /// Prefab for the vertical colliders; it needs a BoxCollider, whose size is overwritten for
    /// each collider.
    /// </summary>
    [SerializeField]
    GameObject colliderObj;
    [SerializeField]
    TextAsset csvFile;
    /// <summary>
    /// Grid dimensions: fieldWidth columns per row, fieldLength rows per layer and fieldHeight
    /// layers. The CSV must therefore supply at least fieldLength * fieldHeight rows of fieldWidth
    /// values each.
    /// </summary>
    [SerializeField]
    int fieldWidth;
    [SerializeField]
    int fieldLength;
    [SerializeField]
    int fieldHeight;
    /// <summary>
    /// Uniform scale applied to every spawned object; cell spacing is twice this value.
    /// </summary>
    [SerializeField]
    float blockSize = 1.0f;

    /// <summary>
    /// Parsed CSV, one string array per line; collider generation blanks matched "3" cells in
    /// place.
    /// </summary>
    List<string[]> csvDatas = new List<string[]>();

    GameObject generated;

    float blockInterval;

    private void MapGenerate()
    {
        // Spacing is twice blockSize, matching the collider's 2-unit x/z size once it is scaled by
        // blockSize; with blockSize 1, neighbouring cells are 2 units apart.
        blockInterval = blockSize * 2.0f;

        // Cleared first so a second generation does not append another copy of the rows.
        csvDatas.Clear();
        StringReader reader = new StringReader(csvFile.text);
        //一行ずつ読み込み
        while (reader.Peek() != -1)
        {
            string line = reader.ReadLine();
            //コンマごとに区切って返す
            csvDatas.Add(line.Split(','));
        }

        // x walks every CSV row (depth and layer combined) and y every column, so x here is not a
        // world x coordinate.
        for (int x = 0; x < fieldLength * fieldHeight; x++)
        {
            for (int y = 0; y < fieldWidth; y++)
            {
                //周りに何個岩ブロックがあるか

                if (csvDatas[x][y] == "1" || csvDatas[x][y] == "2")
                {
                    //左、右、前、後ろ、上、下
                    int[] aroundBlock = new int[6];
                    // Each flag starts at 1, meaning the neighbour is assumed solid. It is cleared
                    // for a face on the grid boundary, then cleared below for a face whose in-grid
                    // neighbour is not "1" or "2". A flag still at 1 means a solid neighbour
                    // exists.
                    for (int i = 0; i < aroundBlock.Length; i++)
                    {
                        aroundBlock[i] = 1;
                    }
                    // Boundary tests cover y at either end of the row, depth x % fieldLength at
                    // the first or last slice, and layer x / fieldLength at the top or bottom.
                    // Example with fieldLength 4 and fieldHeight 3: row 9 has depth 1 and layer 2,
                    // the top layer, so its upward flag is cleared.
                    if (y == 0)
                    {
                        aroundBlock[0] = 0;
                    }
                    if (y == fieldWidth - 1)
                    {
                        aroundBlock[1] = 0;
                    }
                    if (x % fieldLength == 0)
                    {
                        aroundBlock[2] = 0;
                    }
                    if (x % fieldLength == fieldLength - 1)
                    {
                        aroundBlock[3] = 0;
                    }
                    if (x / fieldLength == fieldHeight - 1)
                    {
                        aroundBlock[4] = 0;
                    }
                    if (x / fieldLength == 0)
                    {
                        aroundBlock[5] = 0;
                    }

                    // sideCount counts only the solid side neighbours (left, right, front, back);
                    // above and below affect the fully-buried test but not which piece is used.
                    int sideCount = 0;
                    //一層目
                    //左右前後
                    if (aroundBlock[0] == 1)
                    {
                        // Only reached when the boundary test left the flag set, so y - 1 is a
                        // valid column; the same guard keeps each of the other face lookups inside
                        // the grid.
                        if (csvDatas[x][y - 1] == "1" || csvDatas[x][y - 1] == "2")
                        {
                            sideCount++;
                        }
                        else
                        {
                            aroundBlock[0] = 0;
                        }
                    }
                    if (aroundBlock[1] == 1)
                    {
                        if (csvDatas[x][y + 1] == "1" || csvDatas[x][y + 1] == "2")
                        {
                            sideCount++;
                        }
                        else
                        {
                            aroundBlock[1] = 0;
                        }
                    }
                    if (aroundBlock[2] == 1)
                    {
                        // x - 1 and x + 1 are the neighbouring depth slices in the same layer,
                        // since the boundary tests excluded depth 0 and the last depth.
                        if (csvDatas[x - 1][y] == "1" || csvDatas[x - 1][y] == "2")
                        {
                            sideCount++;
                        }
                        else
                        {
                            aroundBlock[2] = 0;
                        }
                    }
                    if (aroundBlock[3] == 1)
                    {
                        if (csvDatas[x + 1][y] == "1" || csvDatas[x + 1][y] == "2")
                        {
                            sideCount++;
                        }
                        else
                        {
                            aroundBlock[3] = 0;
                        }
                    }
                    //上(後ろがない場合)
                    if (aroundBlock[4] == 1 && !(csvDatas[x + fieldLength][y] == "1" || csvDatas[x + fieldLength][y] == "2"))
                    {
                        // Rows x + fieldLength and x - fieldLength are the same depth one layer up
                        // and down; these two flags feed only the isCube test and never sideCount.
                        aroundBlock[4] = 0;
                    }
                    //下(前がない場合)
                    if (aroundBlock[5] == 1 && !(csvDatas[x - fieldLength][y] == "1" || csvDatas[x - fieldLength][y] == "2"))
                    {
                        aroundBlock[5] = 0;
                    }

                    // isCube is true only when all six face neighbours are solid. Only then are
                    // the other 20 cells of the surrounding 3×3×3 block read, and for such a cell
                    // all of their indices lie inside the grid.
                    bool isCube = true;
                    foreach (int i in aroundBlock)
                    {
                        if (i == 0)
                        {
                            isCube = false;
                            break;
                        }
                    }
                    int sum = 0;
                    if (isCube)
                    {
                        // Starts from all 26 neighbours solid and subtracts one for each of the 20
                        // edge and corner neighbours that is not "1" or "2", since the six faces
                        // are already known to be solid. A result still at 26 means the block is
                        // fully enclosed and is skipped. When isCube is false, sum stays 0, so
                        // that block is placed.
                        sum = 26;
                        //一層目
                        //前
                        if (!(csvDatas[x - fieldLength - 1][y - 1] == "1" || csvDatas[x - fieldLength - 1][y - 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x - fieldLength - 1][y] == "1" || csvDatas[x - fieldLength - 1][y] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x - fieldLength - 1][y + 1] == "1" || csvDatas[x - fieldLength - 1][y + 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x - fieldLength][y - 1] == "1" || csvDatas[x - fieldLength][y - 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x - fieldLength][y + 1] == "1" || csvDatas[x - fieldLength][y + 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x - fieldLength + 1][y - 1] == "1" || csvDatas[x - fieldLength + 1][y - 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x - fieldLength + 1][y] == "1" || csvDatas[x - fieldLength + 1][y] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x - fieldLength + 1][y + 1] == "1" || csvDatas[x - fieldLength + 1][y + 1] == "2"))
                        {
                            sum--;
                        }
                        //横
                        if (!(csvDatas[x - 1][y - 1] == "1" || csvDatas[x - 1][y - 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x - 1][y + 1] == "1" || csvDatas[x - 1][y + 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + 1][y - 1] == "1" || csvDatas[x + 1][y - 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + 1][y + 1] == "1" || csvDatas[x + 1][y + 1] == "2"))
                        {
                            sum--;
                        }
                        //後
                        if (!(csvDatas[x + fieldLength - 1][y - 1] == "1" || csvDatas[x + fieldLength - 1][y - 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + fieldLength - 1][y] == "1" || csvDatas[x + fieldLength - 1][y] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + fieldLength - 1][y + 1] == "1" || csvDatas[x + fieldLength - 1][y + 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + fieldLength][y - 1] == "1" || csvDatas[x + fieldLength][y - 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + fieldLength][y + 1] == "1" || csvDatas[x + fieldLength][y + 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + fieldLength + 1][y - 1] == "1" || csvDatas[x + fieldLength + 1][y - 1] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + fieldLength + 1][y] == "1" || csvDatas[x + fieldLength + 1][y] == "2"))
                        {
                            sum--;
                        }
                        if (!(csvDatas[x + fieldLength + 1][y + 1] == "1" || csvDatas[x + fieldLength + 1][y + 1] == "2"))
                        {
                            sum--;
                        }
                    }

                    //周囲になにかあったら設置
                    if (sum != 26)
                    {
                        // Cell "1" selects the desert set and "2" the rock set; the enclosing test
                        // guarantees it is one of the two.
                        GameObject[] targetObj = new GameObject[0];
                        if (csvDatas[x][y] == "1")
                        {
                            targetObj = desertBlockObj;
                        }
                        else if (csvDatas[x][y] == "2")
                        {
                            targetObj = rockBlockObj;
                        }

                        // The prefab is chosen by sideCount and by which sides are solid.
                        // FromToRotation(Vector3.left, d) turns the prefab's left side toward
                        // direction d, which gives the identity rotation when d is left.
                        if (sideCount == 0)
                        {
                            SetBlock(targetObj[0], y, x, Quaternion.identity, "0");
                        }
                        else if (sideCount == 1)
                        {
                            if (aroundBlock[0] == 1)
                            {
                                SetBlock(targetObj[1], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.left), "1");
                            }
                            else if (aroundBlock[1] == 1)
                            {
                                SetBlock(targetObj[1], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.right), "1");
                            }
                            else if (aroundBlock[2] == 1)
                            {
                                SetBlock(targetObj[1], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.forward), "1");
                            }
                            else if (aroundBlock[3] == 1)
                            {
                                SetBlock(targetObj[1], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.back), "1");
                            }
                        }
                        else if (sideCount == 2)
                        {
                            // With two solid sides, opposite pairs (left+right or front+back) take
                            // the straight piece at index 2 and adjacent pairs take the corner
                            // piece at index 3. The checks run in order, so each pair matches
                            // exactly one branch.
                            if (aroundBlock[0] == 1 && aroundBlock[1] == 1)
                            {
                                SetBlock(targetObj[2], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.left), "2||");
                            }
                            else if (aroundBlock[2] == 1 && aroundBlock[3] == 1)
                            {
                                SetBlock(targetObj[2], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.forward), "2||");
                            }
                            else if (aroundBlock[0] == 1 && aroundBlock[2] == 1)
                            {
                                SetBlock(targetObj[3], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.forward), "2L");
                            }
                            else if (aroundBlock[0] == 1 && aroundBlock[3] == 1)
                            {
                                SetBlock(targetObj[3], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.left), "2L");
                            }
                            else if (aroundBlock[1] == 1 && aroundBlock[2] == 1)
                            {
                                SetBlock(targetObj[3], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.right), "2L");
                            }
                            else if (aroundBlock[1] == 1 && aroundBlock[3] == 1)
                            {
                                SetBlock(targetObj[3], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.back), "2L");
                            }
                        }
                        else if (sideCount == 3)
                        {
                            // With three solid sides, the rotation is picked from the single open
                            // side; for example, an open left side turns the piece toward back.
                            if (aroundBlock[0] != 1)
                            {
                                SetBlock(targetObj[4], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.back), "3");
                            }
                            else if (aroundBlock[1] != 1)
                            {
                                SetBlock(targetObj[4], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.forward), "3");
                            }
                            else if (aroundBlock[2] != 1)
                            {
                                SetBlock(targetObj[4], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.left), "3");
                            }
                            else if (aroundBlock[3] != 1)
                            {
                                SetBlock(targetObj[4], y, x, Quaternion.FromToRotation(Vector3.left, Vector3.right), "3");
                            }
                        }
                        else if (sideCount == 4)
                        {
                            // A block with all four sides solid reaches here only because the cell
                            // above, the cell below or a diagonal neighbour is open.
                            SetBlock(targetObj[5], y, x, Quaternion.identity, "4");
                        }


                    }
                }

                // A "3" cell begins a vertical collider that runs up to the next "3" in the same
                // column. The matched cell is blanked so that it does not also start its own
                // collider.
                if(csvDatas[x][y] == "3")
                {
                    // Scans upward one layer at a time (step fieldLength) at the same depth and
                    // column and stops at the first "3"; with no match, no collider is made.
                    for (int a = x + fieldLength; a < fieldLength * fieldHeight; a += fieldLength)
                    {
                        if (csvDatas[a][y] == "3")
                        {
                            csvDatas[a][y] = "";
                            // Midpoint of the two layer centres. Example with blockInterval 2, a
                            // start in layer 1 and a match in layer 4: the centres are 3 and 9, so
                            // centerY is 6.
                            float centerY = ((a / fieldLength * blockInterval + blockInterval / 2.0f) + (x / fieldLength * blockInterval + blockInterval / 2.0f)) / 2.0f;
                            // The horizontal position uses the same column and depth formula as
                            // SetBlock, so the collider lines up with the blocks in that column.
                            generated = Instantiate(colliderObj, new Vector3(fieldWidth / 2 * blockInterval - 1.0f - blockInterval * y, centerY, -fieldLength / 2 * blockInterval - 1.0f + blockInterval * (x % fieldLength)), Quaternion.identity);
                            generated.name = string.Format("Block_collider[{0}, {1}, {2}] - [{3}, {4}, {5}]", y, x / fieldLength, x % fieldLength, y, a / fieldLength, a % fieldLength);
                            // The height covers both end layers inclusive in unscaled 2-unit
                            // cells: layers 1 to 4 give (4 - 1 + 1) * 2 = 8, which the blockSize
                            // scale below turns into four cell spacings.
                            generated.GetComponent<BoxCollider>().size = new Vector3(2.0f, (a / fieldLength - x / fieldLength + 1) * 2, 2.0f);

                            generated.transform.localScale = new Vector3(blockSize, blockSize, blockSize);

                            generated.transform.parent = parentObj;
                            break;
                        }
                    }
                }
            }
        }
    }

    //ブロック設置
    private void SetBlock(GameObject block, int x, int y, Quaternion look, string blockName)
    {
        // Called with the column as x and the CSV row as y. World x = fieldWidth / 2 *
        // blockInterval - 1 - blockInterval * column, so columns run toward negative x. World y is
        // the layer centre, and world z starts at -fieldLength / 2 * blockInterval - 1 and rises
        // with depth. Both halvings are integer divisions. Example with fieldWidth 10, fieldLength
        // 4, blockInterval 2, column 1 and row 5: x = 10 - 1 - 2 = 7, y = 1 * 2 + 1 = 3, z = -4 -
        // 1 + 2 = -3.
        generated = Instantiate(block, new Vector3(fieldWidth / 2 * blockInterval - 1.0f - blockInterval * x, (y / fieldLength * blockInterval) + blockInterval / 2.0f, -fieldLength / 2 * blockInterval - 1.0f + blockInterval * (y % fieldLength)), look);
        // The name records piece type, column, layer and depth, so a piece can be traced back to
        // its CSV cell from the hierarchy.
        generated.name = string.Format("Block_{0}[{1}, {2}, {3}]", blockName, x, y / fieldLength, y % fieldLength);
        generated.transform.localScale = new Vector3(blockSize, blockSize, blockSize);
        // Parenting under parentObj is what lets the debug delete and regenerate remove these
        // pieces.
        generated.transform.parent = parentObj;
    }

    //デバッグ用

    [ContextMenu("Generate<Debug>")]
    public void DebugGenerate()
    {
        // Children are copied into an array before any are destroyed, because destroying them
        // while reading GetChild would shift the indices.
        GameObject[] gos = new GameObject[parentObj.childCount];
        for(int i = 0; i < gos.Length; i++)
        {
            gos[i] = parentObj.GetChild(i).gameObject;
        }

        //子オブジェクトを削除、削除処理は毎フレームの開始に行われるとは限らないのでDestroyImmediateを使う
        for (var i = 0; i < gos.Length; i++)
        {
            DestroyImmediate(gos[i].gameObject);
        }

        Debug.Log(INFO + " を生成");

        // MapGenerate is only run from here, after the old pieces are gone.
        MapGenerate();
    }

    [ContextMenu("Delete<Debug>")]
    public void DebugDelete()
    {
        Debug.Log(INFO + " を削除");

        // Same two-pass removal as DebugGenerate, without rebuilding afterwards.
        GameObject[] gos = new GameObject[parentObj.childCount];
        for (int i = 0; i < gos.Length; i++)
        {
            gos[i] = parentObj.GetChild(i).gameObject;
        }

        //子オブジェクトを削除、削除処理は毎フレームの開始に行われるとは限らないのでDestroyImmediateを使う
        for (var i = 0; i < gos.Length; i++)
        {
            DestroyImmediate(gos[i].gameObject);
        }
    }
}
