using    System;
using    System.ComponentModel;
using    System.Drawing;
using    System.Windows.Forms;
using    EvreRex;
using    FillDirection = EvreRex.GradientFill.FillDirection;

#region 漸層按鈕類別(GradientButton)

/// <summary>
/// 漸層色彩按鈕類別，繼承控制項類別。
/// </summary>
internal sealed class GradientButton : Control
{
    #region 組件設計工具所使用的程式碼
    /// <summary> 
    /// 設計工具所需的變數。
    /// </summary>
    private IContainer components = null;

    #endregion

    #region 屬性集合
    /// <summary>
    /// Any value other than LeftToRight is drawn top to bottom, with the solid bands on the top and
    /// bottom edges instead of left and right.
    /// </summary>
    private FillDirection leftToRight;
    /// <summary>
    /// Start band thickness in pixels. Zero or less draws no band, but the value still offsets the
    /// gradient rectangle.
    /// </summary>
    private int extraFillArea1;
    private int extraFillArea2;
    /// <summary>
    /// Off-screen copy of the button face, owned by this control and sized to the client area.
    /// </summary>
    private Bitmap bitmap;
    /// <summary>
    /// Last pointer position seen while captured; OnPaint uses it to decide whether to draw the
    /// pressed look.
    /// </summary>
    private System.Drawing.Point mousePosition;
    /// <summary>
    /// Set by a key down this control handles and cleared by any other key. Enter or Space up
    /// raises Click only while it is set, so a key up whose key down went elsewhere does not click.
    /// </summary>
    private bool menuKey;

    /// <summary>
    /// This is separate from Control.BackColor, so setting BackColor does not change the gradient.
    /// </summary>
    private Color backColor = Color.Red;
    private Color secondaryColor = Color.Blue;
    #endregion

    #region 自訂公開方法

    /// <summary>
    /// GradientButton的建構式。
    /// </summary>
    public GradientButton()
    {
        this.components = new Container();
        // Replaces the inherited font with a bold copy of the same name and size.
        this.Font = new Font(
            this.Font.Name, this.Font.Size, FontStyle.Bold);
    }

    /// <summary>
    /// 取得按鈕漸層色彩填滿方向。
    /// </summary>
    /// <returns>填滿方向列舉。</returns>
    public FillDirection GetDirection()
    {
        return this.leftToRight;
    }

    /// <summary>
    /// 設定按鈕漸層色彩填滿方向。
    /// </summary>
    /// <param name="value">填滿方向列舉</param>
    public void SetDirection(FillDirection value)
    {
        this.leftToRight = value;
        Invalidate();
    }

    /// <summary>
    /// 取得漸層色彩的起始色彩。
    /// <para>色彩改變將重畫按鈕。</para>
    /// </summary>
    /// <returns>色彩值</returns>
    public Color GetStartColor()
    {
        return this.backColor;
    }

    /// <summary>
    /// 設定漸層色彩的起始色彩。
    /// <para>色彩改變將重畫按鈕。</para>
    /// </summary>
    /// <param name="value">色彩值</param>
    public void SetStartColor(Color value)
    {
        this.backColor = value;
        Invalidate();
    }

    /// <summary>
    /// 取得漸層色彩的結尾色彩。
    /// <para>色彩改變將重畫按鈕。</para>
    /// </summary>
    /// <returns>色彩值</returns>
    public Color GetEndColor()
    {
        return this.secondaryColor;
    }

    /// <summary>
    /// 設定漸層色彩的結尾色彩。
    /// <para>色彩改變將重畫按鈕。</para>
    /// </summary>
    /// <param name="value">色彩值</param>
    public void SetEndColor(Color value)
    {
        this.secondaryColor = value;
        Invalidate();
    }

    /// <summary>
    /// 取得按鈕起始端多餘色彩填滿面積。
    /// <para>每當設定此屬性後，按鈕會自動重畫外觀。</para>
    /// </summary>
    /// <returns>填滿面積</returns>
    public int GetStartBorder()
    {
        return this.extraFillArea1;
    }

    /// <summary>
    /// 設定按鈕起始端多餘色彩填滿面積。
    /// <para>每當設定此屬性後，按鈕會自動重畫外觀。</para>
    /// </summary>
    /// <param name="value">填滿面積</param>
    public void SetStartBorder(int value)
    {
        this.extraFillArea1 = value;
        Invalidate();
    }

    /// <summary>
    /// 取得按鈕結尾端多餘色彩填滿面積。
    /// <para>每當設定此屬性後，按鈕會自動重畫外觀。</para>
    /// </summary>
    /// <returns>填滿面積</returns>
    public int GetEndBorder()
    {
        return this.extraFillArea2;
    }

    /// <summary>
    /// 設定按鈕結尾端多餘色彩填滿面積。
    /// <para>每當設定此屬性後，按鈕會自動重畫外觀。</para>
    /// </summary>
    /// <param name="value">填滿面積</param>
    public void SetEndBorder(int value)
    {
        this.extraFillArea2 = value;
        Invalidate();
    }
    #endregion

    #region 按鈕外觀暫存

    /// <summary>
    /// 取得暫存按鈕外觀的Bitmap物件，不存在時依工作區大小建立。
    /// </summary>
    /// <returns>暫存的Bitmap物件</returns>
    private Bitmap CreateMemoryBitmapBuffer()
    {
        if (this.bitmap == null)
        {
            // Created at client size on first use; OnResize replaces it whenever the size changes.
            this.bitmap = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
        }
        return this.bitmap;
    }

    /// <summary>
    /// 替換暫存按鈕外觀的Bitmap物件，並釋放原有的物件。
    /// </summary>
    /// <param name="value">新的Bitmap物件</param>
    private void SetMemoryBitmapBuffer(Bitmap value)
    {
        if (this.bitmap != null)
        {
            // The old buffer is disposed here, so no other reference to it may still be drawn
            // from.
            this.bitmap.Dispose();
        }
        this.bitmap = value;
    }
    #endregion

    #region 事件
    #region 驅動動作事件

    /// <summary>
    /// 大小改變事件，依新的工作區大小重建暫存的Bitmap物件
    /// </summary>
    /// <param name="e">事件參數</param>
    protected override void OnResize(EventArgs e)
    {
        // Rebuild before base.OnResize, so repaints raised by resize handlers draw into a buffer
        // of the new size.
        SetMemoryBitmapBuffer(new Bitmap(Math.Max(1, this.ClientSize.Width), Math.Max(1, this.ClientSize.Height)));
        base.OnResize(e);
    }

    /// <summary>
    /// 取得焦點事件，重畫按鈕
    /// </summary>
    /// <param name="e">事件參數</param>
    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        Invalidate();
    }

    /// <summary>
    /// 失去焦點事件，重畫按鈕
    /// </summary>
    /// <param name="e">事件參數</param>
    protected override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        Invalidate();
    }

    /// <summary>
    /// 游標事件
    /// </summary>
    /// <param name="e">事件參數</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {

        // Moves matter only after a left press captured the pointer; otherwise nothing is redrawn.
        if (this.Capture)
        {
            System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
            bool isInControl = ClientRectangle.Contains(point);

            // Redraw only when the pointer crosses the edge. Dragging out shows the released look
            // and dragging back shows pressed, without repainting on every move.
            if (isInControl != ClientRectangle.Contains(mousePosition))
            {
                DrawButton(ClientRectangle.Contains(point));
            }

            mousePosition = point;
        }

        base.OnMouseMove(e);
    }
            
    /// <summary>
    /// 滑鼠按下事件,繪製按下按鈕的外觀
    /// </summary>
    /// <param name="e">事件參數</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        // 左鍵(mouseDown)
        if (e.Button == MouseButtons.Left)
        {
            // Capture keeps move and up events coming here after the pointer leaves the control.
            this.Capture = true;
            this.Focus();

            DrawButton(true);
        }

        base.OnMouseDown(e);
    }

    /// <summary>
    /// 滑鼠鬆開事件，繪製鬆開按鈕的外觀
    /// </summary>
    /// <param name="e">事件參數</param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        // Clear capture before drawing, so a later OnPaint also shows the released look.
        this.Capture = false;
        DrawButton(false);
        base.OnMouseUp(e);
    }

    /// <summary>
    /// 按鍵按下事件，Enter或空白鍵按下觸發圖形更改，並設定menuKey值記錄是否按下有效按鍵
    /// </summary>
    /// <param name="e">事件參數</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        this.menuKey = true;

        switch (e.KeyCode)
        {
            case Keys.Enter:
            case Keys.Space:

                DrawButton(true);
                break;

            // 用左右鍵做表單元件間的移動
            case Keys.Left:
            case Keys.Up:
                // Moves backward over all selectable controls, including those without a tab stop,
                // into nested containers, and wraps at the end.
                Parent.SelectNextControl(this, false, false, true, true);
                break;

            // 用左右鍵做表單元件間的移動
            case Keys.Right:
            case Keys.Down:
                Parent.SelectNextControl(this, true, false, true, true);
                break;

            default:
                // Only unhandled keys reach base, so KeyDown handlers never see Enter, Space or
                // arrows.
                this.menuKey = false;
                base.OnKeyDown(e);
                break;
        }
    }

    /// <summary>
    /// 按鍵放開事件，Enter或空白鍵放開觸發圖形更改，並依據menuKey值來確認是否引發Click事件
    /// </summary>
    /// <param name="e">事件參數</param>
    protected override void OnKeyUp(KeyEventArgs e)
    {
        switch (e.KeyCode)
        {
            case Keys.Enter:
            case Keys.Space:

                if (this.menuKey)
                {
                    DrawButton(false);
                    // Clear the flag after clicking, so a repeated key up without a new key down
                    // cannot click again.
                    this.OnClick(EventArgs.Empty);
                    this.menuKey = false;
                }
                break;

            default:
                // Enter and Space key ups are never passed to base.
                base.OnKeyUp(e);
                break;
        }
    }
    #endregion
    #region 驅動繪圖事件

   
    /// <summary>
    /// 繪製控制項背景。
    /// <para>因Bitmap物件已暫存按鈕外觀，不需於繪製漸層背景。</para>
    /// </summary> 
    /// <param name="e">事件參數</param>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    /// <summary>
    /// 描繪事件
    /// </summary>
    /// <param name="e">參數</param>
    protected override void OnPaint(PaintEventArgs e)
    {
        // Pressed only while captured and the last pointer position is inside the control.
        this.DrawButton(e.Graphics,
            this.Capture && ClientRectangle.Contains(this.mousePosition));
    }

    #endregion

    #endregion

    #region 按鈕繪圖的方法

    /// <summary>
    /// 在控制項上繪製按鈕。
    /// </summary>
    /// <param name="isPressed">按鈕是否處於按下狀態</param>
    private void DrawButton(bool isPressed)
    {
        // Paints at once, outside the paint cycle, so the press and release show without waiting
        // for a repaint.
        Graphics graphics = this.CreateGraphics();
        DrawButton(graphics, isPressed);
        graphics.Dispose();
    }

    /// <summary>
    /// 先將按鈕外觀繪製於暫存的Bitmap物件，再描繪至指定的Graphics物件。
    /// </summary>
    /// <param name="graphics">Graphics物件</param>
    /// <param name="isPressed">按鈕是否處於按下狀態</param>
    private void DrawButton(Graphics graphics, bool isPressed)
    {
        // Everything is drawn into the buffer first and copied in one DrawImage, so no partly
        // drawn frame appears.
        Graphics bufferGraphics = Graphics.FromImage(CreateMemoryBitmapBuffer());

        // 起始端的多餘填色區域
        if (this.extraFillArea1 > 0)
        {
            // Pressed uses the end colour here, so the whole face, bands included, is mirrored.
            if (this.leftToRight == FillDirection.LeftToRight)
                bufferGraphics.FillRectangle(new SolidBrush(isPressed ? GetEndColor() : GetStartColor()),
                    0, 0, this.extraFillArea1, this.Height);
            else
                bufferGraphics.FillRectangle(new SolidBrush(isPressed ? GetEndColor() : GetStartColor()),
                    0, 0, this.Width, this.extraFillArea1);
        }

        // 其餘區域以漸層填色
        Rectangle rect = this.ClientRectangle;
        if (this.leftToRight == FillDirection.LeftToRight)
        {
            rect.X = this.extraFillArea1;
            // Example: width 100, start 10, end 5 gives a gradient from x 10 with width 85; the
            // end band then starts at x 95.
            rect.Width = rect.Width - this.extraFillArea1 - this.extraFillArea2;
        }
        else
        {
            rect.Y = this.extraFillArea1;
            rect.Height = rect.Height - this.extraFillArea1 - this.extraFillArea2;
        }

        // Pressed swaps the two colours to show the pressed state.
        GradientFill.FillGradient(bufferGraphics, rect,
            isPressed ? this.secondaryColor : this.backColor,
            isPressed ? this.backColor : this.secondaryColor, this.leftToRight);

        // 結尾端的多餘填色區域
        if (this.extraFillArea2 > 0)
        {
            if (this.leftToRight == FillDirection.LeftToRight)
                bufferGraphics.FillRectangle(new SolidBrush(isPressed ? GetStartColor() : GetEndColor()),
                    rect.X + rect.Width, 0, this.extraFillArea2, this.Height);
            else
                bufferGraphics.FillRectangle(new SolidBrush(isPressed ? GetStartColor() : GetEndColor()),
                    0, rect.Y + rect.Height, this.Width, this.extraFillArea2);
        }

        // 置中繪製按鈕文字
        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;

        // Text is centred over the full client area, bands included.
        bufferGraphics.DrawString(this.Text, this.Font, new SolidBrush(this.ForeColor),
            this.ClientRectangle, stringFormat);

        // 繪製按鈕外框
        rect = this.ClientRectangle;
        // DrawRectangle covers width plus one pixel, so shrink by one to keep the right and bottom
        // edges inside.
        rect.Width -= 1;
        rect.Height -= 1;

        Pen pen = new Pen(SystemColors.WindowFrame);
        bufferGraphics.DrawRectangle(pen, rect);

        graphics.DrawImage(CreateMemoryBitmapBuffer(), 0, 0);

        bufferGraphics.Dispose();
    }
    #endregion

    #region 建立、管理和釋放資源

    /// <summary>
    /// 清除所有目前使用的資源。
    /// </summary>
    /// <param name="e">如果應該處置受控資源則為 true，否則為 false。</param>
    protected override void Dispose(bool e)
    {
        // Components are disposed only on explicit disposal, not from the finalizer.
        if (e && components != null)
        {
            components.Dispose();
        }
        base.Dispose(e);
    }
    #endregion
}
#endregion
