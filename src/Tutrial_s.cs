/*
 * Slides a message panel in while the player is inside any MessageArea and no FloorUI is showing,
 * and slides it out otherwise. Start gives every area the player reference. Update rebuilds both
 * flags from scratch each frame.
 */
using UnityEngine;
using DG.Tweening;

public class Tutrial_s : MonoBehaviour
{
    [SerializeField] MessageArea[] mas;
    [SerializeField] GameObject player;
    [SerializeField] RectTransform panel;
    [SerializeField] FloorUI[] floorUI;

    bool inArea, floorUIActive;
    void Start()
    {
        for (int i = 0; i < mas.Length; i++)
        {
            mas[i].player = player;
        }
    }

    void Update()
    {
        inArea = false;
        for (int i = 0; i < mas.Length; i++)
        {
            inArea = inArea || mas[i].inArea;
        }

        floorUIActive = false;
        foreach(FloorUI u in floorUI){ if (u.now) { floorUIActive = true; } }

        // Called every frame, so a new 0.5 s tween toward -330 or -700 starts each frame. The
        // panel settles once it reaches the target.
        TextBoxView(inArea && !floorUIActive);
    }

    public void TextBoxView(bool OnOff)
    {

        if (OnOff)
        {
            panel.DOAnchorPosY(-330, 0.5f);
        }
        else if (!OnOff)
        {
            panel.DOAnchorPosY(-700, 0.5f);
        }
    }
}
