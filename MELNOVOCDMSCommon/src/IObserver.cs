/*
 * Declares an observer contract: observables add and remove IObserver instances and expose
 * NotifyChanged, while observers expose RefreshSQL.
 */
using System;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 观察者接口
    /// </summary>
    public interface IObserver
    {
        void RefreshSQL();
    }

    /// <summary>
    /// 被观察者接口
    /// </summary>
    public interface IObserverable
    {
        void AddObserver(IObserver observer);

        void DeleteObserver(IObserver observer);

        void NotifyChanged();
    }
}
