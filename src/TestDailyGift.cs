using System.Collections.Generic;
using Assets.Script.DailyAttendance;
using UnityEngine;

public class TestDailyGift : MonoBehaviour
{
    /// <summary>
    /// The look of one grid cell: Get shows both masks and shows Today only when asked, and Reset
    /// hides all three.
    /// </summary>
    private class Node
    {
        public Transform GiftMask;
        public Transform DayMask;
        public Transform Today;

        public Node(Transform giftMask, Transform dayMask, Transform today)
        {
            GiftMask = giftMask;
            DayMask = dayMask;
            Today = today;
        }

        public void Get(bool today)
        {
            Today.gameObject.SetActive(today);
            GiftMask.gameObject.SetActive(true);
            DayMask.gameObject.SetActive(true);
        }

        public void Reset()
        {
            Today.gameObject.SetActive(false);
            GiftMask.gameObject.SetActive(false);
            DayMask.gameObject.SetActive(false);
        }
    }

    private DailyAttendanceTools tools;

    public GameObject dailyGiftView;    

    private List<SignBonus> _signBonus;

    private List<Node> _node;

    void Start()
    {
        // Four repeats of six (1000, 0) entries followed by one (0, 30000) entry, 28 entries in
        // all.
        _signBonus = new List<SignBonus>()
        {
            new SignBonus(1000, 00000), new SignBonus(1000, 00000), new SignBonus(1000, 00000),
            new SignBonus(1000, 00000), new SignBonus(1000, 00000), new SignBonus(1000, 00000),
            new SignBonus(0000, 30000),
            new SignBonus(1000, 00000), new SignBonus(1000, 00000), new SignBonus(1000, 00000),
            new SignBonus(1000, 00000), new SignBonus(1000, 00000), new SignBonus(1000, 00000),
            new SignBonus(0000, 30000),
            new SignBonus(1000, 00000), new SignBonus(1000, 00000), new SignBonus(1000, 00000),
            new SignBonus(1000, 00000), new SignBonus(1000, 00000), new SignBonus(1000, 00000),
            new SignBonus(0000, 30000),
            new SignBonus(1000, 00000), new SignBonus(1000, 00000), new SignBonus(1000, 00000),
            new SignBonus(1000, 00000), new SignBonus(1000, 00000), new SignBonus(1000, 00000),
            new SignBonus(0000, 30000)
        };
        tools = new DailyAttendanceTools(_signBonus, SignType.IgnoreMissDay);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Sign(0);
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            Sign(1);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            Sign(2);
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Sign(3);
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            Sign(4);
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            Sign(5);
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            Sign(6);
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            Sign(7);
        }
    }

    void Sign(int dayOffset)
    {
    }

    void InitDailyGiftView(SignResultInfo info)
    {
        // A null result shows nothing and leaves the node list unbuilt.
        if (info == null)
        {
            return;
        }

        dailyGiftView.SetActive(true);

        // Built only once. Every RewardGrid child needs GiftMask, DayImage/DayMask and Today
        // children, and the nodes keep the children's order.
        if (_node == null)
        {
            _node = new List<Node>();
            GameObject content = GameObject.Find("RewardGrid");
            foreach (Transform current in content.transform)
            {
                if (current == content)
                {
                    continue;
                }

                Node n = new Node(current.Find("GiftMask"), current.Find("DayImage/DayMask"), current.Find("Today"));
                _node.Add(n);
            }
        }

        Debug.LogError(info.Bonus.CoinNumber + "," + info.Bonus.ItemId);
        UpdateUI(info);
    }

    /// <summary>
    /// Marks the cells up to and including BonusIndex as claimed, puts Today on the last of them
    /// only, and resets the rest. BonusIndex 2 gives pos 3, so cells 0 to 2 are claimed, cell 2 is
    /// today and cells from 3 on reset. BonusIndex must be below the node count.
    /// </summary>
    private void UpdateUI(SignResultInfo info)
    {
        int pos = info.BonusIndex + 1;
        int i = 0;
        for (; i < pos; i++)
        {
            _node[i].Get(i + 1 == pos);
        }

        for (; i < _node.Count; i++)
        {
            _node[i].Reset();
        }
    }
}
