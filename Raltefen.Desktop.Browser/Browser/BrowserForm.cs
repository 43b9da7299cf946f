using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Raltefen.Desktop.Browser.Utils;
using Raltefen.Desktop.Browser.Browser.Handlers;
using Raltefen.Desktop.Browser.Properties;
using CefSharp;
using CefSharp.WinForms;
using Serilog;
using Raltefen.Desktop.Browser.Helpers;

namespace Raltefen.Desktop.Browser.Browser;

/// <summary>
///     Представляет форму браузера для отображения веб-контента с использованием Chromium.
/// </summary>
public class BrowserForm : Form
{
    /// <summary>
    ///     Заголовок формы браузера.
    /// </summary>
    public const string Title = "Raltefen Desktop - Приложение";

    /// <summary>
    ///     Таймаут повторных попыток при ошибке загрузки.
    /// </summary>
    private static readonly TimeSpan ErrorRetryTimeout = TimeSpan.FromSeconds(3);

    /// <summary>
    ///     Коды ошибок CEF, при которых следует повторить загрузку.
    /// </summary>
    private static readonly CefErrorCode[] RetryableErrors =
    [
        CefErrorCode.ConnectionRefused
    ];

    /// <summary>Максимальное количество попыток загрузки URL.</summary>
    private const int MaxLoadUrlAttempts = 3;

    /// <summary>Контейнер для компонентов интерфейса формы.</summary>
    private IContainer components = null!;

    /// <summary>
    ///     Представляет экземпляр Chromium-браузера, используемый для загрузки и отображения веб-контента.
    /// </summary>
    private ChromiumWebBrowser _chromiumBrowser = null!;

    /// <summary>
    ///     Инициализирует новый экземпляр класса <see cref="BrowserForm" />.
    /// </summary>
    /// <param name="url">URL страницы для загрузки.</param>
    public BrowserForm(string url)
    {
        Log.Information("Создание формы браузера...");
        InitializeComponent();
        InitializeOverlay();

        // SynchronizationContext.Current is read after InitializeComponent has created controls,
        // so on this thread it holds the Windows Forms context the handlers can post back to.
        _chromiumBrowser.DisplayHandler = new FullScreenDisplayHandler(this, SynchronizationContext.Current);
        _chromiumBrowser.LifeSpanHandler = new PopupLifeSpanHandler(SynchronizationContext.Current, this);
        _chromiumBrowser.KeyboardHandler = new CustomKeyboardHandler();
        _chromiumBrowser.MenuHandler = new EmptyContextMenuHandler();

        _chromiumBrowser.LoadError += BrowserLoadError;
        _chromiumBrowser.ConsoleMessage += (_, e) =>
        {
            // Only Warning and higher console messages are logged.
            if (e.Level >= LogSeverity.Warning)
                Log.Write(e.Level.ToSerilogLevel(), "Console: {Message} (Line: {Line}, Source: {Source})",
                    e.Message,
                    e.Line,
                    e.Source
                );
        };
        _chromiumBrowser.LoadingStateChanged += (_, e) =>
        {
            Log.Information("[LoadingState] IsLoading={IsLoading}, CanGoBack={CanGoBack}, CanGoForward={CanGoForward}",
                e.IsLoading, e.CanGoBack, e.CanGoForward);
        };

        // The first load starts only once the underlying browser exists. Exceptions are caught per
        // attempt inside LoadUrlWithRetryAsync, so none escape this async handler.
        _chromiumBrowser.IsBrowserInitializedChanged += async (_, _) =>
        {
            Log.Information("Инициализация завершена. Загрузка отображения...");
            await LoadUrlWithRetryAsync(url);
        };

        FormClosing += (_, _) =>
        {
            _chromiumBrowser.CloseDevTools();
        };

        Log.Information("Форма браузера создана, ожидание инициализации...");
    }

    /// <summary>
    ///     Инициализирует оверлей загрузки, отображаемый поверх браузера до готовности страницы.
    ///     Содержит центрированный блок с текстом «Загрузка приложения...» и animated ProgressBar.
    /// </summary>
    private void InitializeOverlay()
    {
        var overlay = new Panel
        {
            Dock = DockStyle.Fill,
            BackColor = Color.White
        };
        Controls.Add(overlay);
        // The overlay is added after the browser and must sit above it in z-order to cover it.
        overlay.BringToFront();

        // Контейнер, чтобы дочерние элементы можно было центрировать как группу
        var container = new Panel
        {
            Size = new Size(300, 100),
            Location = new Point((overlay.Width - 300) / 2, (overlay.Height - 100) / 2),
            Anchor = AnchorStyles.None
        };
        overlay.Controls.Add(container);

        var loadingLabel = new Label
        {
            Text = "Загрузка приложения...",
            AutoSize = false,
            Size = new Size(300, 40),
            Location = new Point(0, 0),
            TextAlign = ContentAlignment.MiddleCenter,
            Font = new Font("Segoe UI", 14f)
        };
        container.Controls.Add(loadingLabel);

        var progressBar = new ProgressBar
        {
            Style = ProgressBarStyle.Marquee,
            MarqueeAnimationSpeed = 30,
            Size = new Size(280, 20),
            Location = new Point(10, 50)
        };
        container.Controls.Add(progressBar);

        // The initial container position is computed while the overlay still has its default size,
        // so it is recentred on every resize. For example, a 1034x739 overlay puts the 300x100
        // container at (367, 319), using integer division.
        overlay.Resize += (_, _) =>
        {
            container.Location = new Point(
                (overlay.Width - container.Width) / 2,
                (overlay.Height - container.Height) / 2);
        };

        // Убираем оверлей после полной загрузки страницы (FrameLoadEnd — не IsLoadingChanged)
        _chromiumBrowser.FrameLoadEnd += FrameLoadEndOverlay;

        // Browser events can arrive off the UI thread, so the overlay is removed through
        // InvokeAction.
        void FrameLoadEndOverlay(object? sender, FrameLoadEndEventArgs e)
        {
            // Пропускаем вызовы без HTTP-статуса (до реальной загрузки страницы).
            if (e.HttpStatusCode == 0) return;

            Log.Information("Страница загружена (HTTP {StatusCode}, URL: {Url})", e.HttpStatusCode, e.Url);
            InvokeAction(() =>
            {
                // Теперь загрузка завершена
                Controls.Remove(overlay);
                overlay.Dispose();
            });
            // The handler unsubscribes itself, so the overlay is removed only once and later
            // navigations are ignored.
            _chromiumBrowser.FrameLoadEnd -= FrameLoadEndOverlay;
            Log.Information("Приложение успешно загружено");
        }
    }

    /// <summary>
    ///     Обработчик ошибок загрузки страницы: логирует ошибку и, при повторяемых кодах,
    ///     планирует повторную попытку через <see cref="ErrorRetryTimeout"/>.
    /// </summary>
    private void BrowserLoadError(object? sender, LoadErrorEventArgs e)
    {
        Log.Error("[LoadError] ErrorCode={ErrorCode}, ErrorText={ErrorText}, URL={Url}, IsMainFrame={IsMain}", e.ErrorCode, e.ErrorText, e.FailedUrl,
            e.Frame.IsMain
        );

        // Only main-frame failures lead to a reload. Sub-frame errors are just logged.
        if (!e.Frame.IsMain) return;

        if (RetryableErrors.Contains(e.ErrorCode))
        {
            Log.Warning("Сервер данных недоступен. Повторная попытка через {Timeout} сек...",
                ErrorRetryTimeout.TotalSeconds);
            // The delay continuation runs on a pool thread, so Reload goes through InvokeAction
            // and is dropped if the form is already gone. Every retryable error schedules another
            // reload.
            Task.Delay(ErrorRetryTimeout).ContinueWith(_ =>
                InvokeAction(() => e.Browser.Reload())
            );
        }
    }

    /// <summary>
    ///     Безопасно выполняет действие в UI-потоке формы.
    ///     Использует <see cref="Control.Invoke"/>, если форма ещё не освобождена и вызов идёт из другого потока.
    /// </summary>
    private void InvokeAction(Action action)
    {
        // Invoke on a disposed form would throw, so the action is silently skipped instead.
        if (IsDisposed || Disposing) return;
        if (InvokeRequired)
            Invoke(action);
        else
            action();
    }

    /// <summary>
    ///     Переключает форму в полноэкранный режим.
    /// </summary>
    public void ToggleFullScreen()
    {
        BringToFront();
        // The TopMost flag also tells WndProc to restore as maximized.
        TopMost = true;
        FormBorderStyle = FormBorderStyle.None;
        WindowState = FormWindowState.Maximized;
    }

    /// <summary>
    ///     Выводит окно из полноэкранного режима.
    /// </summary>
    public void FixedScreen()
    {
        // Clearing TopMost makes a later restore from minimized go to Normal.
        TopMost = false;
        StartPosition = FormStartPosition.CenterScreen;
        FormBorderStyle = FormBorderStyle.Sizable;
        WindowState = FormWindowState.Normal;
    }

    /// <summary>
    ///     Загружает URL в браузер с автоматическими повторными попытками до <see cref="MaxLoadUrlAttempts"/> раз.
    /// </summary>
    private async Task LoadUrlWithRetryAsync(string url)
    {
        // There are at most 3 attempts with a 1 s pause between them and none after the last, so
        // at most 2 s is spent waiting. The loop returns on the first success.
        for (var attempt = 1; attempt <= MaxLoadUrlAttempts; attempt++)
        {
            try
            {
                Log.Information("[LoadUrlRetry] Попытка {Attempt}/{Max}: LoadUrlAsync({Url})",
                    attempt, MaxLoadUrlAttempts, url);

                var result = await _chromiumBrowser.LoadUrlAsync(url);

                // A failed load comes back as a result, not an exception. The catch handles only
                // unexpected errors.
                if (result.Success)
                {
                    Log.Information("[LoadUrlRetry] Загрузка успешна (попытка {Attempt}/{Max}): HttpStatus={HttpStatus}",
                        attempt, MaxLoadUrlAttempts, result.HttpStatusCode);
                    return;
                }

                Log.Warning(
                    "[LoadUrlRetry] Загрузка завершилась с ошибкой (попытка {Attempt}/{Max}): ErrorCode={ErrorCode}, HttpStatus={HttpStatus}",
                    attempt, MaxLoadUrlAttempts, result.ErrorCode, result.HttpStatusCode);

                if (attempt < MaxLoadUrlAttempts)
                {
                    Log.Information("[LoadUrlRetry] Ожидание перед повторной попыткой...");
                    await Task.Delay(1000);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "[LoadUrlRetry] Неожиданная ошибка при загрузке (попытка {Attempt}/{Max})",
                    attempt, MaxLoadUrlAttempts);
                if (attempt < MaxLoadUrlAttempts)
                    await Task.Delay(1000);
            }
        }

        Log.Error("[LoadUrlRetry] Все {Max} попытки загрузки исчерпаны. URL: {Url}",
            MaxLoadUrlAttempts, url);
    }

    /// <summary>
    ///     Обрабатывает системные сообщения окна, включая сообщение приложения о восстановлении окна.
    /// </summary>
    /// <param name="m">Сообщение Windows.</param>
    protected override void WndProc(ref Message m)
    {
        // Sent by another instance to bring this window back. A minimized window returns to
        // Maximized when TopMost is set, because only ToggleFullScreen sets it, and to Normal
        // otherwise. The message still reaches base.WndProc afterwards.
        if (m.Msg == NativeMethods.WmAppRestore)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = TopMost ? FormWindowState.Maximized : FormWindowState.Normal;
            }
            else
            {
                Show();
            }
        }

        base.WndProc(ref m);
    }

    /// <summary>
    ///     Освобождает ресурсы, используемые формой.
    /// </summary>
    /// <param name="disposing">Признак освобождения управляемых ресурсов.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    ///     Инициализирует компоненты формы и настраивает элементы управления.
    /// </summary>
    private void InitializeComponent()
    {
        _chromiumBrowser = new ChromiumWebBrowser();
        SuspendLayout();
        _chromiumBrowser.ActivateBrowserOnCreation = false;
        _chromiumBrowser.Dock = DockStyle.Fill;
        _chromiumBrowser.Location = new Point(0, 0);
        _chromiumBrowser.Name = "_chromiumBrowser";
        _chromiumBrowser.Size = new Size(1034, 739);
        _chromiumBrowser.TabIndex = 1;
        _chromiumBrowser.Text = "chromiumWebBrowser1";
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1034, 739);
        Controls.Add(_chromiumBrowser);
        Icon = Resources.icon;
        MinimumSize = new Size(1050, 778);
        Name = "BrowserForm";
        StartPosition = FormStartPosition.CenterScreen;
        Text = Title;
        ResumeLayout(false);
    }
}
