/*
 * Holds four colours that SearchBox hands to its renderer, and reports every write through
 * PropertyChanged. Each setter raises the event with the name "InkColors", whichever colour
 * changed and even if the value is the same.
 */
using System.Drawing; 
using System.ComponentModel;

namespace EvreRex.SearchBox
{
    public class InkColor : INotifyPropertyChanged
    {
        /// <summary>
        /// 수정 됨에 따라 발생하는 이벤트
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        Color m_Color1 = Color.Empty;
        public Color Color1
        {
            get { return m_Color1; }
            set
            {
                m_Color1 = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("InkColors"));
            }
        }

        Color m_Color2 = Color.Empty;
        public Color Color2
        {
            get { return m_Color2; }
            set
            {
                m_Color2 = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("InkColors"));
            }
        }

        Color m_Color3 = Color.Empty;
        public Color Color3
        {
            get { return m_Color3; }
            set
            {
                m_Color3 = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("InkColors"));
            }
        }

        Color m_Color4 = Color.Empty;
        public Color Color4
        {
            get { return m_Color4; }
            set
            {
                m_Color4 = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs("InkColors"));
            }
        }

        public InkColor()
        { }

        /// <summary>
        /// 연관된 색이 2개인 경우, 색의 번호를 예시값으로 주며 디자인 타임 프로퍼티를 보여 줍니다.
        /// </summary>
        public override string ToString()
        {
            // Returns fixed text, not the colours. It gives "InkColor" when Color2 or Color3 is
            // empty, otherwise the literal "[1, 2, 4, 3]". SearchBox's defaults set only Color1
            // and Color4, so they show "InkColor".
            if (m_Color2 == Color.Empty || m_Color3 == Color.Empty)
            {
                return "InkColor";
            }
            else
            {
                return "[1, 2, 4, 3]";
            } 
        }
    }
}
