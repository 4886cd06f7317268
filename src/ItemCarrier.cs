/*
 * Moves this object toward the first child of a source object, picks that child up, carries it to
 * Destination and destroys it there. Each frame either chases the item (IsCarrying false) or hauls
 * the held item (IsCarrying true). Movement is only on x and z; the carrier keeps its own height.
 */
using UnityEngine;

public class ItemCarrier : MonoBehaviour {
	public GameObject ItemSource;
	public GameObject Destination;
	public GameObject CarriedItem;
	public int ChildCount;
	public float speed = 10;
	public bool IsCarrying;

	void Start () {
		
		// ItemSource is looked up once by name, and Update dereferences it every frame.
		ItemSource = GameObject.Find("cxfjlb");
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Counts the children fresh each frame; the count is reset at the end of Update so it does
		// not accumulate.
		foreach (Transform child in ItemSource.transform){ChildCount++;}
		
		if(ChildCount > 0)
		{
				
			// Lerp covers a fraction of the remaining gap each frame; with speed 10 and a 0.02 s
			// frame, that is 20%.
			if(ItemSource.transform.GetChild(0) != null && IsCarrying == false) {transform.position = Vector3.Lerp(transform.position, new Vector3(ItemSource.transform.GetChild(0).transform.position.x, transform.position.y, ItemSource.transform.GetChild(0).transform.position.z), Time.deltaTime * speed);}
			if(IsCarrying == false)
			{
			if(Mathf.Abs(ItemSource.transform.GetChild(0).gameObject.transform.position.x - transform.position.x) < 0.5f && Mathf.Abs(ItemSource.transform.GetChild(0).gameObject.transform.position.z - transform.position.z) < 0.5f){
				IsCarrying = true;			
				CarriedItem = ItemSource.transform.GetChild(0).transform.gameObject;
				// Reparenting removes the item from ItemSource, so the next item becomes child 0.
				ItemSource.transform.GetChild(0).transform.parent = Destination.transform;
			}}
			
		}
		
		if(IsCarrying == true)
		{transform.position = Vector3.Lerp(transform.position, new Vector3(Destination.transform.position.x, transform.position.y, Destination.transform.position.z), Time.deltaTime * speed);
		// Holds the item 2.5 units above the carrier.
		CarriedItem.transform.position = new Vector3(transform.position.x, transform.position.y+2.5f, transform.position.z);
		}
		
		if(IsCarrying == true)
		{
		// Arrival tolerance is 1 unit on x and z, wider than the 0.5 used for pickup.
		if(Mathf.Abs(Destination.gameObject.transform.position.x - transform.position.x) < 1f && Mathf.Abs(Destination.gameObject.transform.position.z - transform.position.z) < 1f){
			IsCarrying = false;
			Destroy(CarriedItem);
		}}
		ChildCount = 0;
	}
}
