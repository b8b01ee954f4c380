/// <summary>
/// Unknown is pinned at -1, so Ping takes 0 and Release takes 4, and a zero value reads as Ping.
/// </summary>
public enum OperationType {Unknown=-1, Ping, Query, Request, Renew, Release, }
public enum StorageFormat {XmlFile, XmlContainer}
