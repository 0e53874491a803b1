/*
 * Plain serializable data holder of six string fields, with no behavior.
 */
using System;

[Serializable()]
public class Appollen
{
    public string id;
    public string title;
    public string summary;
    public string url;
    public string picture;
    public string label;
}
