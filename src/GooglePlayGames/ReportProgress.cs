/*
 * Internal callback type reporting progress for an id and answering through an Action<bool>
 * callback.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
