/*
 * Two plain data classes of public string fields; the first holds the second in its result field,
 * and neither has behavior.
 */
using UnityEngine;

public class CHECK_VERSION
{
    public string success;
    public CHECK_VERSION_RESULT result;
    public string id;
}

public class CHECK_VERSION_RESULT
{
    public string seq;
    public string device;
    public string version;
    public string force_update;
    public string title;
    public string message;
    public string link;
    public string ad_interstitial;
}
