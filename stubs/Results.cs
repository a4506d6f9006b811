// Stand-in for the test executive's results model: result fields and the results manager that
// relays started and published fields to the attached adapters.
using System.Collections;
using System.Collections.Generic;
using Agilent.CalTest.Common.BaseTypes;
using Agilent.TMDeveloper.ComponentModel;

namespace Agilent.TMDeveloper.ComponentModel
{
    public enum Parametric
    {
        No,
        Yes
    }

    /// <summary>
    /// Child fields; the collection is its own enumerator, so it must be reset before reuse.
    /// </summary>
    public class ResultFieldCollection : IEnumerable, IEnumerator
    {
        private List<ResultField> mFields = new List<ResultField>();
        private int mIndex = -1;

        public void Add(ResultField field)
        {
            mFields.Add(field);
        }

        public IEnumerator GetEnumerator()
        {
            return this;
        }

        public bool MoveNext()
        {
            mIndex++;
            return mIndex < mFields.Count;
        }

        public object Current
        {
            get { return mFields[mIndex]; }
        }

        public void Reset()
        {
            mIndex = -1;
        }
    }

    public class ResultField
    {
        private string mKind;
        private string mName;
        private object mValue;
        private string mUnits;
        private Parametric mParametric;
        private ResultFieldCollection mChildFields = new ResultFieldCollection();

        public ResultField(string kind, string name, object value, string units, Parametric parametric)
        {
            mKind = kind;
            mName = name;
            mValue = value;
            mUnits = units;
            mParametric = parametric;
        }

        public string Name { get { return mName; } }
        public object Value { get { return mValue; } }
        public string Units { get { return mUnits; } }
        public Parametric Parametric { get { return mParametric; } }
        public ResultFieldCollection ChildFields { get { return mChildFields; } }

        public bool IsTestPoint
        {
            get { return IsKind("TestPoint"); }
        }

        public bool IsKind(string kind)
        {
            return mKind == kind;
        }
    }
}

namespace Agilent.TMDeveloper.ComponentModel.Services.Runtime
{
    public class ResultsManager
    {
        private List<TmrResultsAdapter> mAdapters = new List<TmrResultsAdapter>();
        private ResultField mCurrentField;

        public ResultField CurrentField
        {
            get { return mCurrentField; }
        }

        public void Add(TmrResultsAdapter adapter)
        {
            mAdapters.Add(adapter);
        }

        public void Start(string path, ResultField field)
        {
            mCurrentField = field;
            foreach (TmrResultsAdapter adapter in mAdapters)
                adapter.ResultsStarted(this, path);
        }

        public void Publish(string path, ResultField field)
        {
            foreach (TmrResultsAdapter adapter in mAdapters)
                adapter.ResultsPublished(this, path, field);
        }
    }
}
