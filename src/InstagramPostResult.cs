/// <summary>
/// Outcomes of posting; RESULT_OK is 0, so the default value reads as success.
/// </summary>
public enum InstagramPostResult
{
	RESULT_OK, 
	NO_APPLICATION_INSTALLED, 
	USER_CANCELLED, 
	SYSTEM_VERSION_ERROR, 
	INTERNAL_EXCEPTION 
}
