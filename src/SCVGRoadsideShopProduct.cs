/*
 * Adds no data to its grid product base; Start and Update have empty bodies.
 */
using UnityEngine; 

public class SCVGRoadsideShopProduct : SCVGGridProduct
{
	void Start () {
	
	}
	
	void Update () {
	
	}
	
}
