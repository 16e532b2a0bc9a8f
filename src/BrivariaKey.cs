using UnityEngine;

/// <summary>
/// Holds the key binding table shown on the key assignment screen.
/// </summary>
public class BrivariaKey : MonoBehaviour
{
    [System.Serializable]
    public class UseKey
    {
        public string keyName; //キー割り当てに表示される項目名
        public KeyCode key; //キーそのもの

        /// <summary>
        /// These fields are hidden from the Inspector, so they are meant to be filled at runtime.
        /// </summary>
        [HideInInspector] public GameObject button; //キー割り当ての項目の表示枠
        [HideInInspector] public GameObject buttonzNameText; //項目名
        [HideInInspector] public GameObject keyText; //割り当てられているキー情報
    }

    //割り当てキーのデータ
    public UseKey[] keyCollection;
    public GameObject canvas;

    // Start is called before the first frame update
    void Start()
    {
        // The loop body is empty, so Start currently does nothing with the bindings.
        for (int i = 0; i < keyCollection.Length; i++)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DammyAction()
    {

    }
}
