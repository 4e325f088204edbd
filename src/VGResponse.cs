/*
 * Holds fields describing a server response; only the response map and the response time have
 * getters here.
 */
using UnityEngine; 
using LitJson;

public class VGResponse : ELObject
{
	
	private bool responseStatus_;
	private int responseCode_;	
	private string responseMessage_;
	private double responseTime_;	
	private ELMap responseMap_;
	
	public VGResponse()
	{
	}
	
	public ELMap getResponseMap()
	{
		return responseMap_;
	}
	
	public double getResponseTime()
	{
		return responseTime_;
	}
}
