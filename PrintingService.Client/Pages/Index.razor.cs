/*
 * Shows the printer list page: a toolbar of add, auto-add and settings actions above a table with
 * one row per printer, each with controls to expand status, mark it default, edit, delete and
 * print test documents. Reload fetches printers from the management service and rebuilds a
 * name-keyed map of which status rows are expanded. The render tree and GetToggleStatusIcon both
 * read that map by printer name. Each async action sets a busy flag that disables its buttons,
 * calls the service, and then reloads or re-renders. Every action shows failures in a browser
 * alert and clears the flags.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using PrintingService.Abstractions;
using PrintingService.Client.Services;
using PrintingService.Drivers;

namespace PrintingService.Client.Pages;

/// <summary>
/// Served at the site root, which is also where the app bar's home button leads.
/// </summary>
[Route("/")]
public class Index : ComponentBase
{
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;
    [Inject] private IPrintingManagementService PrintingManagementService { get; set; } = null!;

    /// <summary>
    /// Drives the table's loading indicator; it is true only while Reload awaits the printer list.
    /// </summary>
    private bool loading;
    private IEnumerable<Printer>? printers;
    /// <summary>
    /// Each busy flag is page-wide, so one pending action disables its button on every row, not
    /// just on the row that was clicked.
    /// </summary>
    private bool isDeleting;
    private bool isSetting;
    private bool isPrinting;
    private bool statusShown;
    /// <summary>
    /// Keys are printer names, and a true value expands that printer's status row. The render tree
    /// indexes it directly, so every listed printer needs an entry or rendering throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<string, bool> printerStatusVisibleDict = new Dictionary<string, bool>();

    /// <summary>
    /// The sequence numbers are fixed literals so the renderer can match frames between renders.
    /// Gaps between them are harmless, but any new frame needs a number that is not already used in
    /// the same block.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddAttribute(1, "Class", "d-flex justify-space-between  flex-grow-1 gap-4");
        builder.AddAttribute(2, "Elevation", 0);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(toolbar =>
        {
            toolbar.OpenComponent<MudButton>(4);
            toolbar.AddAttribute(5, "StartIcon", Icons.Material.Filled.Add);
            toolbar.AddAttribute(6, "Href", "printing/add");
            toolbar.AddAttribute(7, "Size", Size.Small);
            toolbar.AddAttribute(8, "Variant", Variant.Outlined);
            toolbar.AddAttribute(9, "ChildContent", (RenderFragment)(text => text.AddContent(10, "Add printer")));
            toolbar.CloseComponent();

            toolbar.OpenComponent<MudButton>(12);
            toolbar.AddAttribute(13, "StartIcon", Icons.Material.Filled.Add);
            // Runs AutoAdd. The event callback re-renders once the handler's synchronous part
            // returns, and AutoAdd renders again itself after its reload.
            toolbar.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AutoAdd()));
            toolbar.AddAttribute(15, "Size", Size.Small);
            toolbar.AddAttribute(16, "Variant", Variant.Outlined);
            toolbar.AddAttribute(17, "ChildContent", (RenderFragment)(text => text.AddContent(18, "Auto add printers")));
            toolbar.CloseComponent();

            toolbar.OpenComponent<MudButton>(20);
            toolbar.AddAttribute(21, "StartIcon", Icons.Material.Filled.Settings);
            toolbar.AddAttribute(22, "Href", "/settings");
            toolbar.AddAttribute(23, "Size", Size.Small);
            toolbar.AddAttribute(24, "Variant", Variant.Outlined);
            toolbar.AddAttribute(25, "ChildContent", (RenderFragment)(text => text.AddContent(26, "Settings")));
            toolbar.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<MudTable<Printer>>(28);
        builder.AddAttribute(29, "Class", "mt-3");
        // A null list renders no rows, which is what happens during the first render before Reload
        // finishes.
        builder.AddAttribute(30, "Items", printers);
        builder.AddAttribute(31, "Hover", true);
        builder.AddAttribute(32, "Dense", true);
        builder.AddAttribute(33, "Loading", loading);
        builder.AddAttribute(34, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(35);
            header.CloseComponent();

            header.OpenComponent<MudTh>(37);
            header.AddAttribute(38, "ChildContent", (RenderFragment)(text => text.AddContent(39, "Printer name")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(41);
            header.AddAttribute(42, "ChildContent", (RenderFragment)(text => text.AddContent(43, "Description")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(45);
            header.AddAttribute(46, "ChildContent", (RenderFragment)(text => text.AddContent(47, "Default")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(49);
            header.CloseComponent();
        }));
        builder.AddAttribute(50, "RowTemplate", (RenderFragment<Printer>)(context => row =>
        {
            row.OpenComponent<MudTd>(51);
            row.AddAttribute(52, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudIconButton>(53);
                cell.AddAttribute(54, "Icon", GetToggleStatusIcon(context.Name));
                cell.AddAttribute(55, "Variant", Variant.Text);
                cell.AddAttribute(56, "Size", Size.Small);
                // ToggleStatus only flips the map entry. The callback's automatic re-render then
                // shows or hides the status row.
                cell.AddAttribute(57, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleStatus(context.Name)));
                cell.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudTd>(59);
            row.AddAttribute(60, "DataLabel", "Name");
            row.AddAttribute(61, "ChildContent", (RenderFragment)(cell => cell.AddContent(62, context.Name)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(64);
            row.AddAttribute(65, "DataLabel", "Description");
            row.AddAttribute(66, "ChildContent", (RenderFragment)(cell => cell.AddContent(67, context.Description)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(69);
            row.AddAttribute(70, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudIconButton>(71);
                cell.AddAttribute(72, "Icon", GetDefaultIcon(context.Default));
                cell.AddAttribute(73, "Variant", Variant.Text);
                cell.AddAttribute(74, "Size", Size.Small);
                cell.AddAttribute(75, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetAsDefault(context.Name)));
                // isSetting is set before SetAsDefault's first await, so the callback's
                // post-handler render already shows every default button disabled.
                cell.AddAttribute(76, "Disabled", isSetting);
                cell.CloseComponent();
            }));
            row.CloseComponent();

            row.OpenComponent<MudTd>(78);
            row.AddAttribute(79, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudIconButton>(80);
                cell.AddAttribute(81, "Variant", Variant.Outlined);
                cell.AddAttribute(82, "Size", Size.Small);
                cell.AddAttribute(83, "Icon", Icons.Material.Filled.Edit);
                // Escaping keeps a name with spaces or slashes as a single path segment, so
                // "Office 1" becomes "printing/edit/Office%201".
                cell.AddAttribute(84, "Href", "printing/edit/" + Uri.EscapeDataString(context.Name));
                cell.CloseComponent();

                cell.OpenComponent<MudIconButton>(86);
                cell.AddAttribute(87, "Variant", Variant.Outlined);
                cell.AddAttribute(88, "Size", Size.Small);
                cell.AddAttribute(89, "Icon", Icons.Material.Filled.Delete);
                cell.AddAttribute(90, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeletePrinter(context.Name)));
                cell.AddAttribute(91, "Disabled", isDeleting);
                cell.CloseComponent();

                cell.OpenComponent<MudIconButton>(93);
                cell.AddAttribute(94, "Variant", Variant.Outlined);
                cell.AddAttribute(95, "Size", Size.Small);
                cell.AddAttribute(96, "Icon", Icons.Material.Filled.Print);
                cell.AddAttribute(97, "Disabled", isPrinting);
                // Each print button sends the same request with a different TestDocumentKind, and
                // isPrinting disables all three on every row while it runs.
                cell.AddAttribute(98, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintTestDocument(context.Name, TestDocumentKind.TestPage)));
                cell.CloseComponent();

                cell.OpenComponent<MudIconButton>(100);
                cell.AddAttribute(101, "Variant", Variant.Outlined);
                cell.AddAttribute(102, "Size", Size.Small);
                cell.AddAttribute(103, "Icon", Icons.Material.Filled.FormatListNumbered);
                cell.AddAttribute(104, "Disabled", isPrinting);
                cell.AddAttribute(105, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintTestDocument(context.Name, TestDocumentKind.CpTable)));
                cell.CloseComponent();

                cell.OpenComponent<MudIconButton>(107);
                cell.AddAttribute(108, "Variant", Variant.Outlined);
                cell.AddAttribute(109, "Size", Size.Small);
                cell.AddAttribute(110, "Icon", Icons.Material.Filled.FontDownload);
                cell.AddAttribute(111, "Disabled", isPrinting);
                cell.AddAttribute(112, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintTestDocument(context.Name, TestDocumentKind.CpTest)));
                cell.CloseComponent();
            }));
            row.CloseComponent();
        }));
        // A child row is emitted for every printer, but it holds only an empty cell unless that
        // printer's status is expanded.
        builder.AddAttribute(113, "ChildRowContent", (RenderFragment<Printer>)(context => row =>
        {
            row.OpenComponent<MudTr>(114);
            row.AddAttribute(115, "ChildContent", (RenderFragment)(cells =>
            {
                cells.OpenElement(116, "td");
                // This spans all five header columns so the status area runs the full width of the
                // row.
                cells.AddAttribute(117, "colspan", "5");
                if (printerStatusVisibleDict[context.Name])
                {
                    // Status exists only while the row is expanded, so collapsing the row removes
                    // it from the tree and expanding it again creates a new one.
                    cells.OpenComponent<Status>(118);
                    cells.AddAttribute(119, "PrinterName", context.Name);
                    cells.CloseComponent();
                }
                cells.CloseElement();
            }));
            row.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Blazor renders once the first await yields, with printers still null, and Reload renders
    /// again when the list arrives.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await Reload();
    }

    private async Task Reload()
    {
        loading = true;

        // If this throws, loading stays true, and each caller's catch block resets it.
        printers = await PrintingManagementService.GetPrinters();

        loading = false;

        // The map is rebuilt synchronously right after printers is assigned and before
        // StateHasChanged, so no render sees rows without map keys. Rebuilding also collapses
        // every status row.
        printerStatusVisibleDict.Clear();

        if (printers != null)
        {
            foreach (Printer printer in printers)
            {
                // Add throws on a duplicate printer name, which aborts the reload before
                // StateHasChanged runs.
                printerStatusVisibleDict.Add(printer.Name, false);
            }
        }

        StateHasChanged();
    }

    private async Task<bool> IsPrinterMarvin(string printerName)
    {

        Printer printer = await this.PrintingManagementService.GetPrinterByName(printerName);

        // The match is case-sensitive and anywhere in the type, and a null type counts as not
        // Marvin.
        return printer.Settings.PrinterType != null && printer.Settings.PrinterType.Contains("Marvin");
    }

    /// <summary>
    /// This is async void, so the event callback re-renders as soon as it reaches the confirm
    /// dialog, and later renders come from the explicit StateHasChanged calls.
    /// </summary>
    private async void DeletePrinter(string printerName)
    {
        try
        {
            // A cancelled confirm returns before any flag changes, so no cleanup is needed.
            bool confirmed = await JSRuntime.InvokeAsync<bool>("confirm", "Are you sure you want to delete printer '" + printerName + "'?");
            if (!confirmed)
            {
                return;
            }

            this.isDeleting = true;
            // An explicit render is needed here because the callback's automatic render happened
            // earlier, while the confirm was still pending.
            StateHasChanged();
            
            await this.PrintingManagementService.DeletePrinter(printerName);

            // The flag is cleared before Reload so the StateHasChanged inside Reload renders the
            // delete buttons enabled again.
            this.isDeleting = false;

            await Reload();
        }
        catch (Exception exc)
        {
            await JSRuntime.InvokeVoidAsync("alert", "Exception!" + Environment.NewLine + exc.Message);
            // The catch can be reached after Reload set loading, so both flags are cleared before
            // rendering again.
            this.isDeleting = false;
            this.loading = false;
            StateHasChanged();
        }
    }

    /// <summary>
    /// async void, so a failing auto-add or reload is caught here. The catch resets loading, which
    /// Reload leaves set when it fails, and re-renders.
    /// </summary>
    private async void AutoAdd()
    {
        try
        {
            await this.PrintingManagementService.AutoAddPrinters();

            await Reload();
        }
        catch (Exception exc)
        {
            await JSRuntime.InvokeVoidAsync("alert", "Exception!" + Environment.NewLine + exc.Message);
            this.loading = false;
            StateHasChanged();
        }
    }

    private async void SetAsDefault(string printerName)
    {
        try
        {
            // Set before the first await, so the event callback's render disables the default
            // buttons.
            this.isSetting = true;

            await this.PrintingManagementService.SetAsDefault(printerName);

            this.isSetting = false;

            await Reload();
        }
        catch (Exception exc)
        {
            await JSRuntime.InvokeVoidAsync("alert", "Exception!" + Environment.NewLine + exc.Message);
            this.isSetting = false;
            this.loading = false;
            StateHasChanged();
        }
    }

    private async void PrintTestDocument(string printerName, TestDocumentKind documentKind)
    {
        try
        {
            // This message appears before the request is sent, so it shows even when sending then
            // fails.
            Snackbar.Add("Test document sent to printer '" + printerName + "'", Severity.Info);

            this.isPrinting = true;

            await this.PrintingManagementService.PrintTestDocument(new PrintTestDocument()
            {
                PrinterName = printerName,
                DocumentKind = documentKind
            });

            this.isPrinting = false;
        }
        catch (Exception exc)
        {
            await JSRuntime.InvokeVoidAsync("alert", "Exception!" + Environment.NewLine + exc.Message);
            this.isPrinting = false;
            this.loading = false;
        }
        finally
        {
            // Runs on both success and failure so the print buttons are re-enabled, because the
            // success path does not reload.
            StateHasChanged();
        }
    }

    private string GetDefaultIcon(bool isDefaultBtn)
    {
        // A filled check box marks the current default printer, and an empty one marks every other
        // printer.
        return isDefaultBtn ? Icons.Material.Filled.CheckBox : Icons.Material.Filled.CheckBoxOutlineBlank;
    }

    private string GetToggleStatusIcon(string printerName)
    {
        // The arrow points up while the status row is expanded and down while it is collapsed.
        return printerStatusVisibleDict[printerName] ? Icons.Material.Filled.ArrowDropUp : Icons.Material.Filled.ArrowDropDown;
    }

    private void ToggleStatus(string printerName)
    {
        // Throws for a name missing from the map, so it relies on Reload having registered every
        // listed printer.
        printerStatusVisibleDict[printerName] = !printerStatusVisibleDict[printerName];
    }
}
