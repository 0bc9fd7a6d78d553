/*
 * Builds a horizontal day-progress strip under canBaoBao. It has ListCount−1 dots spaced dianDis
 * apart, end and connector pieces labelled DAY1 to DAY{ListCount}, and a line whose width follows
 * index. Init clears earlier children first. OnDisable clears them again and hides the strip by
 * setting its scale to zero, and OnEnable shows it again at double size.
 */
using UnityEngine.UI;
using UnityEngine;
public class CanBaoBaoControl : MonoBehaviour
{
    public GameObject leftPrefab;
    public GameObject rightPrefab;
    public GameObject dianPrefab;
    public GameObject linePrefab;
    public Transform canBaoBao;
    public RectTransform m_line;
    public float dianDis = 20;
    public float textDis = 40;
    public int CanBaoBaoCount = 10;
   
    void Start()
    {
       
    }

    void ResetCanBaoBao()
    {
        // Destroy takes effect at the end of the frame, so the old children stay in the hierarchy
        // until then, alongside the ones Init adds next.
        if(canBaoBao.childCount>0)
        {
            foreach (Transform item in canBaoBao)
            {
                Destroy(item.gameObject);
            }
            m_line.sizeDelta = new Vector2(0,m_line.sizeDelta.y);
        }
    }
    public void Test(int index)
    {
      Init(CanBaoBaoCount,index);
    }
    public void Init(int ListCount,int index)
    {
        Debug.Log("==CanBaoBaoControl=="+ListCount+"=="+index);
        ResetCanBaoBao();
        // Builds nothing when there are fewer than two days or index is ListCount or more; the
        // reset above has already cleared the strip.
        if (ListCount<=1||index>=ListCount)
        {
            return;
        }
        // Uses integer division. With dianDis 20, ListCount 10 gives −(4 − 0) × 20 = −80, so 9
        // dots run from −80 to 80. ListCount 5 gives −(2 − 1) × 20 = −20, so 4 dots run from −20
        // to 40.
        float middle = -1 * ((ListCount - 1) / 2 - ListCount % 2) * dianDis;
        float lineX = 0;
       
        for (int i = 0; i < ListCount - 1; i++)
        {
            GameObject dian =GameObject.Instantiate(dianPrefab);
            ResetTransform(dian.transform, canBaoBao, Vector3.one, new Vector3(middle + i * dianDis, 0, 0));
            // Dots up to and including index show their fill child.
            if (i<=index)
            {
                dian.transform.GetChild(0).GetComponent<Image>().enabled = true;
            }
            if (i == 0)
            {
                GameObject left = GameObject.Instantiate(leftPrefab);
                ResetTransform(left.transform, canBaoBao, Vector3.one, new Vector3(middle - dianDis / 2, 0, 0));
                RectTransform leftRect = left.GetComponent<RectTransform>();
                leftRect.sizeDelta = new Vector2(dianDis - dian.GetComponent<RectTransform>().sizeDelta.x, leftRect.sizeDelta.y);
                left.transform.GetChild(0).localPosition = new Vector3(0, -textDis, 0);
                left.transform.GetComponentInChildren<Text>().text = "DAY1";

                // The line spans the left piece, index gaps and one dot width; for example, index
                // 2 with left width w and dot width d gives 40 + w + d. When index is ListCount−1,
                // the line is shortened by d + 10.
                lineX =dianDis * index+ leftRect.sizeDelta.x + dian.GetComponent<RectTransform>().sizeDelta.x;
                if (index == ListCount - 1)
                    lineX -= dian.GetComponent<RectTransform>().sizeDelta.x+10;
                m_line.sizeDelta = new Vector2(lineX, m_line.sizeDelta.y);
                // Treating localPosition as each piece's centre, this puts the line's left end 5
                // units right of the left piece's left edge.
                m_line.localPosition = new Vector3(leftRect.localPosition.x - leftRect.sizeDelta.x / 2 + lineX / 2+5, 0, 0);
            }
            else
            {
                GameObject littledian = GameObject.Instantiate(linePrefab);
                ResetTransform(littledian.transform, canBaoBao, Vector3.one, new Vector3(middle+i*dianDis-dianDis/2, 0, 0));
                RectTransform lineRect = littledian.GetComponent<RectTransform>();
                lineRect.sizeDelta = new Vector2(dianDis - dian.GetComponent<RectTransform>().sizeDelta.x, lineRect.sizeDelta.y);
                // (−(i+1)) % 2 is 0 for odd i and −1 for even i, so labels alternate: odd i above
                // at +textDis, even i below. The left piece's label (i = 0) is also below.
                float flag = -(i + 1)%2;
                if(flag==0)
                {
                    flag = 1;
                }
                littledian.transform.GetChild(0).localPosition = new Vector3(0,flag* textDis, 0);
                littledian.transform.GetComponentInChildren<Text>().text = "DAY" + (i + 1);
            }
            if (i == ListCount-2)
            {
                GameObject right = GameObject.Instantiate(rightPrefab);
                // An x scale of −1 mirrors the right end piece. Its label uses the next position
                // in the same up/down pattern and reads DAY{ListCount}.
                ResetTransform(right.transform, canBaoBao, new Vector3(-1, 1, 1), new Vector3(middle + i * dianDis + dianDis / 2, 0, 0));
                RectTransform rightRect = right.GetComponent<RectTransform>();
                rightRect.sizeDelta = new Vector2(dianDis - dian.GetComponent<RectTransform>().sizeDelta.x, rightRect.sizeDelta.y);

                float flag = -(i + 2) % 2;
                if (flag == 0)
                {
                    flag = 1;
                }
                right.transform.GetChild(0).localPosition = new Vector3(0, flag * textDis, 0);
                right.transform.GetComponentInChildren<Text>().text = "DAY" + (i + 2);
            }


        }
        // If the component was disabled, this triggers OnEnable, which brings the scale back from
        // zero to 2.
        enabled = true;
    }


    void ResetTransform(Transform m_Trans, Transform m_parent, Vector3 m_Scale, Vector3 m_Pos)
    {
        m_Trans.SetParent(m_parent);
        m_Trans.localScale = m_Scale;
        m_Trans.localPosition = m_Pos;
    }

    void OnEnable()
    {
        // Scale 2 when enabled and zero when disabled is how the strip is shown and hidden.
        transform.localScale = Vector3.one*2;
    }
    void OnDisable()
    {
        // Removes the built pieces and returns the line to width 0, height 20, at the origin.
        foreach (Transform item in canBaoBao.transform)
        {
            Destroy(item.gameObject);
        }
        transform.localScale = Vector3.zero;
        m_line.sizeDelta=new Vector2(0,20);
        m_line.localPosition = Vector3.zero;

    }
}
