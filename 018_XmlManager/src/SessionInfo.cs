/*
 * Declares an event-handler delegate that takes a sender object and a FileEvent.
 */
using System;

public delegate void SessionInfo(object sender, FileEvent e);
