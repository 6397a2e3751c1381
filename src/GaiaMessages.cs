/*
 * Holds a message's title, body text and link as plain fields.
 */
using UnityEngine;

public class GaiaMessages
{
    public string title;
    public string bodyContent;
    public string url;
}
