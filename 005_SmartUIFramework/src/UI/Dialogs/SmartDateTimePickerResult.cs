using System;

namespace SmartUIFramework.UI.Dialogs
{
    /// <summary>
    /// Representirt das Resultat einer Ecfragung
    /// </summary>
    public class SmartDateTimePickerResult
    {
        /// <summary>
        /// Button, das die Abfrage geschlossen hat
        /// </summary>
        public DialogBoxButton PressedButton { get; private set; }

        /// <summary>
        /// Ausgewähltes Datum
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Erstellt das Resultat der Datums-Auswahl
        /// </summary>
        /// <param name="button">Gedrückter Dialog-Button</param>
        /// <param name="selectedDate">Das ausgewählte Datum</param>
        internal SmartDateTimePickerResult(DialogBoxButton button, DateTime selectedDate)
        {
            // Only code in this assembly can build a result, and the private setters keep both
            // values fixed once it is created.
            PressedButton = button;
            Date = selectedDate;
        }
    }
}
