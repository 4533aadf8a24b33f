using System.ComponentModel;
using System.Linq;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool.Model
{
    /// <summary>
    /// Bindungsliste über die Bedingungen eines Datenfelds; neue Zeilen landen sofort in dessen Bedingungsliste.
    /// </summary>
    public class BindDataFieldConditionList : BindingList<BindDataFieldCondition>
    {
        private readonly DataField _dataField;

        public BindDataFieldConditionList(DataField dataField)
        {
            _dataField = dataField;
            if (_dataField.ConditionList == null)
                _dataField.ConditionList = new DataFieldConditionList();
            foreach (DataFieldCondition condition in _dataField.ConditionList)
                Add(new BindDataFieldCondition(condition));
            AllowNew = true;
            AllowRemove = false;
        }

        protected override object AddNewCore()
        {
            // Ohne Spalte steht der leere Eintrag der Spaltenauswahl, nicht null.
            var condition = new DataFieldCondition { ColumnName = string.Empty };
            _dataField.ConditionList.Add(condition);
            var item = new BindDataFieldCondition(condition);
            Add(item);
            return item;
        }

        /// <summary>
        /// Entfernt Bedingungen ohne Spalte und ohne Wert, hier und im Datenfeld.
        /// </summary>
        public void RemoveEmptyItems()
        {
            foreach (BindDataFieldCondition item in this.Where(c => string.IsNullOrEmpty(c.BindSpalte) && string.IsNullOrEmpty(c.BindValue)).ToList())
                Remove(item);
            _dataField.ConditionList.RemoveAll(c => string.IsNullOrEmpty(c.ColumnName) && string.IsNullOrEmpty(c.Value));
        }
    }
}
