/*
 * One splash line drawn at the destination end of an attack panel, sized from the attack type's
 * splash radius and shown or hidden by UpdateFrame on each update.
 */
using UnityEngine.UI;
using UnityEngine;

public class AttackAoELine : MonoBehaviour
{
    private AttackType attackType;
    public void Initialize(Color color, float centerPositionX, AttackType _attackType, float zAngleDegs)
    {
        this.attackType = _attackType;
        float radius = this.attackType.GetSplashRadius();
        GetComponent<Image>().color = color;
        gameObject.SetActive(true);
        float cellSize = GameObject.Find("Board").GetComponent<Board>().cellSize;
        // Length is the splash radius in cells times the cell size; thickness matches the attack
        // panel.
        GetComponent<RectTransform>().sizeDelta = new Vector2(radius * cellSize, Attack.ATTACK_WIDTH * cellSize);
        GetComponent<RectTransform>().anchoredPosition = new Vector2(centerPositionX, 0.0f);
        // eulerAngles is a world rotation, so this angle ignores the parent panel's rotation.
        GetComponent<RectTransform>().transform.eulerAngles = new Vector3(0.0f, 0.0f, zAngleDegs);
    }
    public void UpdateFrame(float fraction)
    {
        // Impact lines stay visible and AoE lines appear only after the halfway point. Other types
        // keep the active state set in Initialize.
        if (this.attackType == AttackType.Impact)
        {
            gameObject.SetActive(true);
        }
        else if (this.attackType == AttackType.AoE)
        {
            gameObject.SetActive(fraction > 0.5f);
        }
    }
}
