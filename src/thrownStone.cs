using UnityEngine;

public class thrownStone : MonoBehaviour {

public Transform startTrans;
    public Vector3 endPos;
    private float startTime;
    public float journeyTime = 1f;
    public float posArrivedThreshhold = 0.1f;

    public bool isThrown;

    public bool reachedFinish;

    public AudioController ac;

    private PlattformBehaviour thisCurrPb;
    private PlattformBehaviour thisTargetPb;

    // Use this for initialization
    void Start () {
        startTime = Time.time;
        ac = GameObject.Find("Main Camera").GetComponent<AudioController>();
    }
    
    // Update is called once per frame
    void Update () {
        if(isThrown)
        {
            // Calculate the middle point of the full journey.
        Vector3 centerPos = (startTrans.position + endPos) * .5F;
        // Move the center a bit downwards to make the arc vertical.
        centerPos -= new Vector3(0, 1f, 0);
        // Interpolate over the arc relative to center.
        Vector3 riseRelCenter = startTrans.position - centerPos;
        Vector3 setRelCenter = endPos - centerPos;

        float distCoveredRise = (Time.time - startTime)/ journeyTime;
        this.transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, distCoveredRise);

        // Add the center back in to keep it on the same line.
        this.transform.position += centerPos;
        

		if(distCoveredRise >= (1f - posArrivedThreshhold))
        {
            this.transform.position = setRelCenter;
            reachedFinish = true;

            isThrown = false;
            thisTargetPb.AttachStone();
               Destroy(this.gameObject);
        }
        }

        
	}

    public void throwThisStone(Transform startTransParam, Vector3 endPosParam, PlattformBehaviour currPb, PlattformBehaviour targetPb)
    {
        thisCurrPb = currPb;
        thisTargetPb = targetPb;
        
        isThrown = true;
        startTrans = startTransParam;
        endPos = endPosParam;
    }
}
