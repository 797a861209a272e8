using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvreRex;

#region internal class: ListRow

/// <summary>
/// Структура, содержащая данные по внешнему файлу инициализации для кэширования
/// </summary>
internal sealed class ListRow
{
    #region public:HasError,SecondaryImageIndex: Атрибуты

    /// <summary>
    /// Указывает на то, что данную строку не удалось разобрать
    /// </summary>
    public bool HasError = true;

    /// <summary>
    /// Индекс дополнительной иконки для отображения
    /// </summary>
    public int SecondaryImageIndex = -1;

    #endregion // public:HasError,SecondaryImageIndex: Атрибуты

    #region pubilc:Caption,Description,PrimaryImageIndex: Свойства
    /// <summary>
    /// Caption отображаемого объекта
    /// </summary>
    public string Caption = string.Empty;

    /// <summary>
    /// Hint отображаемого объекта
    /// </summary>
    public string Description = string.Empty;

    /// <summary>
    /// image index
    /// </summary>
    public int PrimaryImageIndex = -1;
    #endregion // ~pubilc:Caption,Description,PrimaryImageIndex

    #region public:ListRow: Все что есть в конструкторе

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public ListRow()
    {
    }

    /// <summary>
    /// Конструктор по значениям
    /// </summary>
    /// <param name="index">индекс иконки</param>
    /// <param name="caption">подпись отображаемого объекта</param>
    /// <param name="hint">хинт отображаемого объекта</param>
    /// <param name="dmc">индекс дополнительной иконки</param>
    public ListRow(int index, string caption, string hint, int dmc)
    {
        PrimaryImageIndex = index;
        Caption = caption;
        Description = hint;
        SecondaryImageIndex = dmc;
        // Only this constructor and a successful parse clear HasError. A row made with the
        // parameterless constructor counts as unparsed.
        HasError = false;
    }

    #endregion // ~public:ListRow
}

#endregion // internal class: ListRow

#region internal class: GatheringManager

/// <summary>
/// Класс получателя объектов (в кэше имеются под соответствующий индекс)
/// </summary>
internal sealed class GatheringManager : IGatheringItem
{
    #region Холдеры
    private string[] m_caches;

    internal TImageList imageList;

    internal List<ListRow> items = new List<ListRow>();

    internal string[] GetLines()
    {
        return m_caches;
    }

    internal void SetLines(string[] lines)
    {
        // Rows are rebuilt at once from the new lines. The previous items are discarded first.
        m_caches = lines;
        GenerateArrayStruct();
    }

    private void GenerateArrayStruct()
    {
        items.Clear();

        for (int I = 0; I < m_caches.Length; I++)
        {
            ListRow tmp = ParseLine(m_caches[I]);
            if (tmp.HasError)
            {
                MessageBox.Show(
                    "Invalid " + I.ToString() + " Line in cache assembled",
                    "Error in CS",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
            }
            else
                items.Add(tmp);
        }
    }

    #endregion // Холдеры

    #region Вспомогательные методы

    private ListRow ParseLine(string param)
    {
        string str = param;
        string[] tmpString;
        // Expected format is "primary|caption|description|secondary", for example "3|Inbox|5
        // new|-1". Fewer than four fields leaves HasError set. Extra fields are ignored. A
        // non-numeric index also leaves HasError set.
        tmpString = str.Split(new char[] { '|' });
        ListRow t = new ListRow();

        if (tmpString.Length < 4)
            return t;

        int primary, secondary;
        if (!int.TryParse(tmpString[0], out primary) || !int.TryParse(tmpString[3], out secondary))
            return t;

        t.PrimaryImageIndex = primary;
        t.Caption = tmpString[1];
        t.Description = tmpString[2];
        t.SecondaryImageIndex = secondary;
        t.HasError = false;
        return t;
    }
    #endregion // ~Вспомогательные методы

    /// <summary>
    /// Метод получения объекта RowItem от поставщика по индексу строки
    /// </summary>
    /// <param name="item">выходной RowItem</param>
    /// <param name="index">индекс строки</param>
    /// <param name="settings">Настройки отрисовки объекта</param>
    public void GatheringItem(out RowItem item, int index, ItemStyle settings, bool dynamic)
    {
        // An index greater than Count yields a plain RowItem. An index equal to Count falls
        // through and yields an empty text or image item of the requested type.
        if (index > items.Count)
        {
            item = new RowItem();
            return;
        }

        if (settings.DataType == RowItemType.RowItemText)
        {
            RowItemText itm = new RowItemText();
            if (index < items.Count)
            {
                // Only the names "Text" and "SubText" map to row data. Any other name gives empty
                // text.
                if (settings.Name.Equals("Text"))
                    itm.Text = items[index].Caption;
                else
                    if (settings.Name.Equals("SubText"))
                        itm.Text = items[index].Description;
                    else
                        itm.Text = string.Empty;
            }
            item = itm;

            return;
        }

        if (settings.DataType == RowItemType.RowItemImage)
        {
            RowItemImage itm = new RowItemImage();
            itm.TImageList = imageList;
            if (index < items.Count)
            {
                // "LeftImage" and "RightImage" map to the primary and secondary indexes, and a
                // row's -1 is passed on unchanged. Any other name gives index 0.
                if (settings.Name.Equals("LeftImage"))
                    itm.ImageIndex = items[index].PrimaryImageIndex;
                else
                    if (settings.Name.Equals("RightImage"))
                        itm.ImageIndex = items[index].SecondaryImageIndex;
                    else
                        itm.ImageIndex = 0;
            }
            item = itm;
            
            return;
        }

        item = new RowItem();
    }
}
#endregion // internal class: GatheringManager
