/*
 * Binds one table's seat buttons, seat names and seat pictures, all found by child name under
 * "Label1", and shows the table number and background. setIndex must run first: it sets
 * SEAT_COUNT, allocates the arrays, wires each button's click to fishHall.buttonClick and tags
 * each button with its indices. initButtonState then returns every seat to the empty arrow look.
 * setButtonState fills one seat by hiding its arrow and showing the name and picture.
 */
using UnityEngine;

public class updateSeat : MonoBehaviour {

    public UIAtlas atlasSprite;

    UISprite table_back;

    GameObject seatB;
    /// <summary>
    /// Overwritten by setIndex, and the arrays are sized from it then, so later loops rely on it
    /// staying unchanged.
    /// </summary>
    public int SEAT_COUNT = 6;
    UIButton[] seatB_button;
    UISprite[] seatB_sprite;
    UILabel seatB_Label;
    UILabel[] seatB_name;
    GameObject[] seatB_Picture;
    /// <summary>
    /// After init this holds only the last button's component.
    /// </summary>
    fishHallButton fHallButton;

    /// <summary>
    /// index is one-based; a value outside 1..SEAT_COUNT changes nothing. tableIndex is not read here.
    /// </summary>
    public void setButtonState(int tableIndex, int index, string names) {

        for (int j = 0; j < SEAT_COUNT; j++) {
            // Only one seat matches; for example, index 3 updates slot j = 2.
            if (index == j + 1) {
                seatB_sprite[j].atlas = atlasSprite;
                seatB_sprite[j].spriteName = null;
                seatB_sprite[j].gameObject.SetActive(false);

                // Cleared together with spriteName, so the button's normal state no longer names
                // the arrow sprite.
                seatB_button[j].normalSprite = null;

                seatB_name[j].text = names;
                seatB_Picture[j].SetActive(true);
            }
        }
    }

    public void initButtonState() {

        for (int i=0; i<SEAT_COUNT; i++) {
            seatB_sprite [i].gameObject.SetActive (true);
            seatB_sprite [i].atlas = atlasSprite;
            seatB_sprite [i].spriteName = "小箭头";

            // Set together with spriteName so the button's normal state also shows the arrow.
            seatB_button [i].normalSprite = "小箭头";

            seatB_name [i].text = string.Empty;
            seatB_Picture [i].SetActive (false);
        }
    }

    // 设置索引值
    public void setIndex(fishHall fHall, int id, int gameId, int allSeatCount) {
        // Must precede init, which sizes every array from this count.
        SEAT_COUNT = allSeatCount;
        init (fHall, id, gameId);
        updateTable(id);
    }

    private void init(fishHall fHalls, int id, int gameId) {
        
        // 桌号的label
        string childName = string.Empty;


        // Every later lookup is under this child; a missing name makes .gameObject throw
        // NullReferenceException.
        seatB = gameObject.transform.FindChild ("Label1").gameObject;

        seatB_button = new UIButton[SEAT_COUNT];
        seatB_sprite = new UISprite[SEAT_COUNT];
        seatB_name = new UILabel[SEAT_COUNT];
        seatB_Picture = new GameObject[SEAT_COUNT];

        // i循环按钮
        for (int i=0; i<SEAT_COUNT; i++) {
            // Child names are zero-based: Button0 to Button(SEAT_COUNT-1), and likewise name and
            // Sprite.
            childName = "Button" + i;
            GameObject obj = seatB.transform.FindChild (childName).gameObject;
            seatB_button [i] = obj.GetComponent<UIButton> ();
            seatB_sprite [i] = obj.GetComponent<UISprite> ();

            childName = "name" + i;
            seatB_name [i] = seatB.transform.FindChild (childName).gameObject.GetComponent<UILabel> ();

            childName = "Sprite" + i;
            seatB_Picture [i] = seatB.transform.FindChild (childName).gameObject;

            // 按钮监听
            UIEventListener.Get (obj).onClick = fHalls.buttonClick;

            fHallButton = obj.GetComponent<fishHallButton> ();
            // Each button must carry fishHallButton; for example, id 0 and i 2 give seatIndex 1
            // and btnsIndex 3.
            fHallButton.seatIndex = id + 1;
            fHallButton.btnsIndex = i + 1;
        }

        // 桌号Label的显示
        seatB_Label = seatB.transform.FindChild ("Label").gameObject.GetComponent<UILabel> ();

        // 桌子背景贴图
        table_back = seatB.transform.FindChild ("Sprite").GetComponent<UISprite> ();

        // A tourist's game id + 100 counts as the id; values other than 1 to 5 leave the background sprite unchanged.
        gameId %= 100;
        // For example, gameId 103 becomes 3 and selects sprite "3".
        if (gameId == 1) {
            
            table_back.spriteName = "2";
        }

        if (gameId == 2) {

            table_back.spriteName = "桌子椅子";
        }

        if (gameId == 3) {

            table_back.spriteName = "3";
        }

        if (gameId == 4) {
            
            table_back.spriteName = "1";
        }
        if (gameId == 5) {

            table_back.spriteName = "4";
        }
    }

    private void updateTable(int tableId) {
        
        // tableId is zero-based, so table 0 is shown as "1".
        seatB_Label.text = (tableId + 1).ToString ();
    }
}
