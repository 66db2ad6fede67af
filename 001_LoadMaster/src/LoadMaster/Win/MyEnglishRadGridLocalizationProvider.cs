/*
 * Supplies replacement text for the Telerik grid's built-in UI strings: the grid asks for a string
 * by RadGridStringId and the single override answers from a static member of Text. Nothing is
 * stored between calls, so calls may come in any order and the same id always reads the same Text
 * member. Ids the switch does not list get an empty string, not the base provider's text. Some
 * Text members serve more than one id, so editing one of them changes every place that uses it.
 */
namespace LoadMaster.Win
{
    #region Imports

    using Telerik.WinControls.UI.Localization;

    #endregion

    /// <summary>
    /// MyEnglishRadGridLocalizationProvider.
    /// </summary>
    public class MyEnglishRadGridLocalizationProvider : RadGridLocalizationProvider
    {
        /// <summary>
        /// Resolves one id with a single switch and no cache. Each case returns the named Text
        /// member as it stands at call time, so the text changes on the next call if that member's
        /// value changes. There is no fallback chain: the only result for an unmatched id is the
        /// empty string at the end of the method.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            // C# only allows compile-time constants as string case labels, so each RadGridStringId
            // member used here must be a const. The compiler rejects two labels with the same
            // value, so each key can be mapped only once. A null id matches no case and falls
            // through to the empty string.
            switch (id)
            {
                // The summary ids, and the other ids below whose names contain Format, are format
                // templates rather than plain labels. Any placeholder the grid fills in has to
                // survive in the Text value, or that part of the output disappears.
                case RadGridStringId.SummaryFormatStringAverage:
                    return Text.Avg;
                case RadGridStringId.SummaryFormatStringCount:
                    return Text.Qty;
                case RadGridStringId.SummaryFormatStringMax:
                    return Text.Maxim;
                case RadGridStringId.SummaryFormatStringMin:
                    return Text.Minim;
                // GroupHeaderColumnNameFormat and GroupHeaderColumnNameSumFormat, further down,
                // are separate ids with separate Text members. Changing one header template does
                // not change the other.
                case RadGridStringId.GroupHeaderColumnNameFormat:
                    return Text.Colm;
                case RadGridStringId.UpdateFilter:
                    return Text.Update_filter;
                case RadGridStringId.ChooseACondition:
                    return Text.Choose_condition;
                // The Text member is picked per id, and its name need not match the id it serves,
                // as in this case. Check the member itself before assuming what the user will see
                // for a given id.
                case RadGridStringId.ChooseAValue:
                    return Text.Top1000;
                case RadGridStringId.Field:
                    return Text.FIELD_I;
                case RadGridStringId.Operator:
                    return Text.OPERATOR;
                case RadGridStringId.Value:
                    return Text.VALUE_GVIEW;
                // AddNewExpression, Add and Edit each have their own member. Editing the text of
                // one button leaves the other two unchanged.
                case RadGridStringId.AddNewExpression:
                    return Text.Add_expression;
                case RadGridStringId.Add:
                    return Text.ADD_BUTTON;
                case RadGridStringId.Edit:
                    return  Text.EDIT;
                case RadGridStringId.MoveUp:
                    return Text.Move_up;
                case RadGridStringId.MoveDown:
                    return Text.Move_down;
                // HideGrouping and ShowGrouping form a pair that toggles the same panel. Their two
                // Text members should be kept consistent, because the grid shows one or the other.
                case RadGridStringId.HideGrouping:
                    return Text.Hide_panelix;
                case RadGridStringId.ShowGrouping:
                    return Text.Show_panelix;
                case RadGridStringId.OK:
                    return Text.OK;
                case RadGridStringId.Cancel:
                    return Text.CANCEL_BUTTON;
                // The bottom and top pager templates are different ids with different members. A
                // change in wording has to be made in both if the two pagers should read alike.
                case RadGridStringId.PagerBottomFormatString:
                    return Text.PAGINA_BOTTOM_B;
                case RadGridStringId.PagerTopFormatString:
                    return Text.PAGINA_TOP_B;
                // The four navigation tooltips come from four independent members. If an id is
                // removed here, that button's tooltip becomes the empty string.
                case RadGridStringId.FirstPageTooltip:
                    return Text.This_1;
                case RadGridStringId.LastPageTooltip:
                    return Text.Final_1;
                case RadGridStringId.NextPageTooltip:
                    return Text.Proximo_;
                case RadGridStringId.PreviousPageTooltip:
                    return Text.Anterior_7;
                case RadGridStringId.AddNewRecord:
                    return Text.Add_row;
                case RadGridStringId.ApplySort:
                    return Text.Apply_sort;
                case RadGridStringId.Collapse:
                    return Text.Close_;
                case RadGridStringId.ColumnChooser:
                    return Text.Column_chooser;
                case RadGridStringId.ClearSort:
                    return Text.Clear_sort;
                case RadGridStringId.ClearGrouping:
                    return Text.Clear_agrupa;
                case RadGridStringId.ConditionalFormattingMenuItem:
                    return Text.Conditional_;
                case RadGridStringId.ConditionalFormatting:
                    return Text.Condition_;
                case RadGridStringId.CustomFilter:
                    return Text.Custom_filter;
                // Delete and DeleteRow are distinct ids mapped to distinct members, so the general
                // delete text and the row context-menu text can differ. DeleteRowDescription is
                // mapped further down, not beside its label.
                case RadGridStringId.Delete:
                    return Text.Excluir;
                case RadGridStringId.DeleteRow:
                    return Text.Delete1;
                case RadGridStringId.Filter:
                    return Text.Filtrar_card;
                case RadGridStringId.FilterRow:
                    return Text.Filtro;
                case RadGridStringId.GroupByField:
                    return Text.Agrupar_des;
                case RadGridStringId.GroupByBox:
                    return Text.Arraste;
                case RadGridStringId.MergeCellsVertically:
                    return Text.Mesclar_cells;
                // NextMonth, PreviousMonth and Today label the grid's date controls. They are
                // unrelated to the pager tooltips above, even though both sets are navigation
                // text.
                case RadGridStringId.NextMonth:
                    return Text.Proximo_one;
                case RadGridStringId.PreviousMonth:
                    return Text.Anterior_mes;
                case RadGridStringId.Today:
                    return Text.Hoje;
                // EditFormatString is another template id. Its Text value must keep whatever
                // placeholder the grid substitutes into it.
                case RadGridStringId.EditFormatString:
                    return Text._0_Selecionado;
                case RadGridStringId.GroupByThisColumn:
                    return Text.AGRUPAR_POR;
                case RadGridStringId.SortAscending:
                    return Text.Ordenar_asc;
                case RadGridStringId.SortDescending:
                    return Text.Ordenar_des;
                case RadGridStringId.DataError:
                    return Text.Data_er;
                case RadGridStringId.AddToGroup:
                    return Text.Add_to_grp;
                case RadGridStringId.BestFit:
                    return Text.Ajuste_ideal;
                case RadGridStringId.BestFitColumns:
                    return Text.Ajuste_forcas;
                // Four copy ids are mapped here: CopyCellValue, CopyGroup, CopyColumn and Copy.
                // CopyCell, further down, is a fifth id with its own member, so renaming the copy
                // actions means touching all five cases.
                case RadGridStringId.CopyCellValue:
                    return Text.Copiar;
                case RadGridStringId.CopyGroup:
                    return Text.Copiar_Gupo;
                case RadGridStringId.CopyColumn:
                    return Text.Copiar_columa;
                case RadGridStringId.Copy:
                    return Text.Copiar_fila;
                case RadGridStringId.FreezeColumn:
                    return Text.Freeze_columa;
                // From here on, most context-menu labels are followed by their Description id.
                // Each pair uses two separate members, so a label and its tooltip text can drift
                // apart if only one of them is edited.
                case RadGridStringId.FreezeColumnDescription:
                    return Text._1_Freeze_fixar_a_coluna_na_s_ua_posi__o;
                case RadGridStringId.UnfreezeColumn:
                    return Text.Unfreeze_coluna;
                case RadGridStringId.UnfreezeColumnDescription:
                    return Text._2_Descongela_a_coluna_retornando_para_a_posi__o_original;
                case RadGridStringId.AddColumnLeft:
                    return Text.Add_col_left;
                case RadGridStringId.AddColumnLeftDescription:
                    return Text._3_Adiciona_uma_nova_coluna_a_esquerda;
                case RadGridStringId.AddColumnRight:
                    return Text.Add_col_right;
                case RadGridStringId.AddColumnRightDescription:
                    return Text._4_Adiciona_uma_nova_coluna_a_direita;
                case RadGridStringId.HideColumn:
                    return Text.Hide_coln;
                case RadGridStringId.HideColumnDescription:
                    return Text._5_Hide_a_coluna;
                case RadGridStringId.ShowColumn:
                    return Text.Mostra_col;
                case RadGridStringId.ShowColumnDescription:
                    return Text._6_Exibe_a_coluna;
                case RadGridStringId.RemoveColumn:
                    return Text.Remover_coln;
                case RadGridStringId.RemoveColumnDescription:
                    return Text._7_Remove_a_coluna_desta_visualiz_ou_grade;
                // These two descriptions belong to BestFit and BestFitColumns, which are mapped
                // much earlier. The switch matches by value, not by position, so where a case sits
                // has no effect on the result.
                case RadGridStringId.BestFitColumnDescription:
                    return Text._8_Ajuste_a_selecionada_ou_todas_as_col_nas_de_acordo_com_suas_necessidades_de_contedo;
                case RadGridStringId.BestFitColumnsDescription:
                    return Text._9_Ajuste_as_selecionado_ou_de_todas_as_colunas_em_todos_os_grupos_de_acordo_com_suas_necessidades_contedo;
                // The descriptions for AddToGroup and GroupByThisColumn also sit apart from their
                // labels. A search for one id finds only its own case.
                case RadGridStringId.AddToGroupDescription:
                    return Text._10_Adicionar_a_coluna_com_o_grupo;
                case RadGridStringId.GroupByThisColumnDescription:
                    return Text._11_Crie_uma_cole_o_de_grupamento_da_grade_com_base_nesta_coluna;
                case RadGridStringId.ClearGroupingDescription:
                    return Text._12_Limpa_todas_as_colunas_de_agrupar_da_grade;
                case RadGridStringId.CopyGroupDescription:
                    return Text._13_Copia_o_conte_do_da_coluna_para_a__rea_de_transfer_ncia;
                case RadGridStringId.CopyDescription:
                    return Text._14_Copia_os_conte_dos_de_v_rias_c_lulas_para_a__rea_de_transfer_ncia;
                case RadGridStringId.CopyCellDescription:
                    return Text._15_Copia_o_conte_do_da_c_lula_para_a__rea_de_transfer_ncia;
                // ClearFiltering and its description use two members whose names differ only by a
                // prefix. Each must be edited on its own.
                case RadGridStringId.ClearFiltering:
                    return Text.Clear_Fltr;
                case RadGridStringId.ClearFilteringDescription:
                    return Text._16_Clear_Fltr;
                case RadGridStringId.InsertRow:
                    return Text.Insert_row;
                case RadGridStringId.InsertRowDescription:
                    return Text._17_Insere_uma_nova_linha_na_grade_antes_desta;
                case RadGridStringId.DeleteRowDescription:
                    return Text._18_Exclui_a_linha_da_grade;
                case RadGridStringId.EditRow:
                    return Text.Edit_row;
                case RadGridStringId.EditRowDescription:
                    return Text._19_Alterna_o_modo_de_edi_o_da_linha;
                // CopyCell is a different id from CopyCellValue above, and the two can show
                // different text in different menus.
                case RadGridStringId.CopyCell:
                    return Text.Copy_cell;
                // NewRowEditMode and EditRowEditMode name the two row edit states. Each has its
                // own member, so each state keeps its own wording.
                case RadGridStringId.NewRowEditMode:
                    return Text.New_row_mode;
                case RadGridStringId.EditRowEditMode:
                    return Text.Edit_row_edit_mode;
                case RadGridStringId.UpdateRow:
                    return Text.Update_row;
                case RadGridStringId.UpdateRowDescription:
                    return Text._20_Atualiza_as_altera_es_na_linha;
                case RadGridStringId.CancelRowChanges:
                    return Text.Cancel_row_changes;
                case RadGridStringId.CancelRowChangesDescription:
                    return Text._21_Cancela_as_altera_es_na_linha;
                // The two template captions label the default view template and the group-by
                // template. An empty Text value here would leave the caption blank.
                case RadGridStringId.GridViewDefaultTemplateCaption:
                    return Text.GRUPOS_IN;
                case RadGridStringId.GridGroupByGroupTemplateCaption:
                    return Text.DESIGUALES;
                case RadGridStringId.ChooseAFunction:
                    return Text.Choose_function;
                // This run of ids supplies message text for invalid input, such as a bad column
                // index or an empty field name. The wording shown for each of these conditions
                // comes only from the Text member named in its case.
                case RadGridStringId.ColumnIndexOutOfRange:
                    return Text.Index_of_the_column;
                case RadGridStringId.ColumnIndexShouldBePositive:
                    return Text.Index_should;
                case RadGridStringId.EnterAValue:
                    return Text.Enter_a_value;
                case RadGridStringId.IncorrectValueTypeForMethod:
                    return Text.Incorrect_value;
                case RadGridStringId.NeedsAtleastOneCriterion:
                    return Text.The_criteria_collection_need_to_contain_at_least_one_item;
                case RadGridStringId.CriterionExistsInAnotherGroup:
                    return Text.The_specified_criterion_already__0___1__group_with_different__2__The_two__2_s_must_match_or_remove_the_criterion;
                case RadGridStringId.FieldNameCannotBeNullOrEmpty:
                    return Text.The_field_name_cannot_be_null_or_empty;
                case RadGridStringId.FieldNameZeroIndex:
                    return Text.The_argument_named_fieldName_must_contain_zero_character;
                case RadGridStringId.FunctionCannotBeTheOnlyFieldInChartGroup:
                    return Text.Aggregate;
                case RadGridStringId.MemberCannotBeTheOnlyMemberInChartGroup:
                    return Text.The_specified_member_already_has_a_group_in_the_criteria_collection_Members_cannot_be_ungrouped;
                case RadGridStringId.SeriesItemCannotBeTheOnlyItemInSeriesGroup:
                    return Text.The_only_item_in_the_first_series_group_cannot_be_removed_if_the_second_group_doesn_0027t_contain_Functions;
                case RadGridStringId.SeriesItemCannotBeTheOnlyFunctionInSeriesGroup:
                    return Text.The_only_item_in_the_second_series_group_cannot_be_removed_if_the_first_group_doesn_0027t_contain_Members;
                // ChangesIn, CurrentValue and UpdateFormatString appear together.
                // UpdateFormatString is a template, so its Text value must keep the placeholders
                // the grid fills in.
                case RadGridStringId.ChangesIn:
                    return Text.Changes_in;
                case RadGridStringId.CurrentValue:
                    return Text.Valor_;
                case RadGridStringId.UpdateFormatString:
                    return Text._0__of_1_changes_have_been_saved;
                case RadGridStringId.ClientApplicationServices:
                    return Text.Client_application_services;
                // The delete confirmation is built from two ids, a body text and a caption. Both
                // need a mapping, or one half of the prompt is blank.
                case RadGridStringId.ConfirmDeleteText:
                    return Text.INPUT_DELETE_ROW;
                case RadGridStringId.ConfirmDeleteCaption:
                    return Text.Confirm_delete;
                case RadGridStringId.CultureSelectorToolText:
                    return Text.Culture;
                // The four layout dialog button texts come from four separate members. The OK text
                // is mapped to a member whose name does not follow the pattern of the other three.
                case RadGridStringId.DialogButtonApplyLayoutText:
                    return Text.To_apply_the_layout_of_this_element_to_other_elements_click_this_button;
                case RadGridStringId.DialogButtonCancelLayoutText:
                    return Text.Click_cancel_to_exit_this_dialog_box_without_making_any_changes_to_the_layout;
                case RadGridStringId.DialogButtonOKLayoutText:
                    return Text.About_decimal_and_file;
                case RadGridStringId.DialogButtonResetLayoutText:
                    return Text.To_reset_the_original_layout_to_its_default_settings_click_this_button;
                // The filtering dialog buttons use their own members, not the general OK and
                // Cancel mapped near the top. Changing Text.CANCEL_BUTTON does not affect
                // FilteringButtonCancel.
                case RadGridStringId.FilteringButtonCancel:
                    return Text.Cancel;
                case RadGridStringId.FilteringButtonClear:
                    return Text.Clear;
                case RadGridStringId.FilteringButtonClose:
                    return Text._Close;
                case RadGridStringId.FilteringButtonSave:
                    return Text._Save;
                case RadGridStringId.GridViewDecimalsValidationMessage:
                    return Text.The_value_of_the_Decimals_property_is_not_valid;
                case RadGridStringId.GridViewEnableAlternatingRowColorDescription:
                    return Text.Set_whether_the_background_color_of_row_should_alternate_between_rows;
                case RadGridStringId.GridViewEnableGroupingDescription:
                    return Text.Set_whether_the_grid_view_element_should_support_grouping;
                case RadGridStringId.GridViewEnablePagingDescription:
                    return Text.Indicates_whether_paging_support_should_be_enabled_for_the_grid_view;
                case RadGridStringId.GridViewEnableRowHeaderColumnDescription:
                    return Text.Indicates_whether_the_whole_column_that_contains_row_indicators_should_be_enabled_or_disabled;
                case RadGridStringId.GridViewEnableSortingDescription:
                    return Text.Get_or_set_whether_the_grid_view_element_should_support_sorting;
                case RadGridStringId.GridViewGridLinesDescription:
                    return Text.Get_or_set_the_way_lines_should_be_present_in_the_grid_view;
                case RadGridStringId.GridViewImportExcelMessage:
                    return Text.Get_file_not_selected;
                // GridViewImportFileName and ImportExcelImportName, further down, both return
                // Text.Procesar_file_name. Both places show the same text, and editing that member
                // changes both.
                case RadGridStringId.GridViewImportFileName:
                    return Text.Procesar_file_name;
                case RadGridStringId.GridViewImportPropertyAlreadySelectedMessage:
                    return Text.property_already_selected;
                case RadGridStringId.GridViewImportPropertyNotSelectedMessage:
                    return Text.Property;
                case RadGridStringId.GridViewMultiSelectDescription:
                    return Text.Get_or_set_whether_the_grid_view_element_can_have_multiple_selected_rows;
                // These page-index and page-size ids supply the text for invalid paging arguments.
                // Each condition has its own member.
                case RadGridStringId.GridViewPageIndexLessThanZeroError:
                    return Text.The_specified_page_index_is_smaller_than_the_first_page_index;
                case RadGridStringId.GridViewPageIndexOutOfRangeError:
                    return Text.The_specified_page_index_exceeds_the_interval_of_valid_indexes_for_this_PagedList;
                case RadGridStringId.GridViewPageSizeZeroOrLessError:
                    return Text.Page_size_cannot_be_zero_or_less;
                // This id and GridViewSumGreaterThenDecimalValue below return the same member as
                // GridViewEnableSortingDescription above. All three show identical text, and
                // editing that member affects every one of them.
                case RadGridStringId.GridViewShowColumnFooter:
                    return Text.Get_or_set_whether_the_grid_view_element_should_support_sorting;
                case RadGridStringId.GridViewShowRowHeaderColumnDescription:
                    return Text.Indicates_whether_the_grid_view_should_show_the_default_RowHeaderColumn;
                case RadGridStringId.GridViewSumGreaterThenDecimalValue:
                    return Text.Get_or_set_whether_the_grid_view_element_should_support_sorting;
                case RadGridStringId.ClearValueEditorSettings:
                    return Text.Clear_filter_value;
                case RadGridStringId.GridViewViewDevelopment:
                    return Text.The_grid_view_element_in_development_and_has_a_lot_of_bugs_Use_it_at_your_0027re_own_risk;
                case RadGridStringId.GridViewViewUnsupported:
                    return Text.The_flow_view_definition_for_GridViewElement_is_not_supported_by_Telerik;
                case RadGridStringId.GridViewViewVirtualized:
                    return Text.Get_or_set_whether_this_instance_of_RadGridView_supports_Virtualization_which_is_a_set_of_techniques_used_to_decrease_the_number_of_bound_and_rendered_items_which_leads_to_faster_drawing_and_lower_memory_consumption;
                // GroupHeaderColumnNameSumFormat is a template like the other Format ids. Its
                // value has to keep the placeholder for the summed value.
                case RadGridStringId.GroupHeaderColumnNameSumFormat:
                    return Text.Sum_is;
                case RadGridStringId.ImageCaption:
                    return Text.Image_cap;
                // If the grid passes this text to a file dialog as its filter, the value must keep
                // the description|pattern pairs, because a malformed Filter string makes the .NET
                // dialog throw ArgumentException.
                case RadGridStringId.ImageFileFilterPrompt:
                    return Text.Image_Files_pic_png_bmp_gif_ico_emf_wmf_ima_jpg_dib_jpeg_jpe_jfif_tif_tiff_exif_All_files_;
                case RadGridStringId.ImageFilterText:
                    return Text.Choose_an_image;
                // The import wizard ids start here and run almost to the end of the switch. The
                // button, header, message and wizard texts are each mapped one to one, except for
                // the shared file-name member noted earlier.
                case RadGridStringId.ImportButtonImportText:
                    return Text.Choose_a_file;
                case RadGridStringId.ImportDefaultColumnValue:
                    return Text.Select_a_field;
                case RadGridStringId.ImportExcelImportName:
                    return Text.Procesar_file_name;
                case RadGridStringId.ImportExcelSheetName:
                    return Text.Sheet_name;
                case RadGridStringId.ImportHeaderFileType:
                    return Text.Select_the_type_of_file;
                case RadGridStringId.ImportHeaderTableName:
                    return Text.Table_name;
                case RadGridStringId.ImportInvalidFormatTitleMessage:
                    return Text.The_selected_file_has_an_invalid_format;
                // Here the Text member has the same name as the id. That is a naming choice only,
                // and the lookup still works through this explicit case.
                case RadGridStringId.ImportInvalidFormatDescriptionMessage:
                    return Text.ImportInvalidFormatDescriptionMessage;
                case RadGridStringId.ImportInvalidSourceTitleMessage:
                    return Text.The_Excel_source_selected_is_invalid;
                case RadGridStringId.ImportInvalidSourceDescriptionMessage:
                    return Text.Try_to_selected_a_valid_workbook_or_sheet;
                case RadGridStringId.ImportLeaveBlank:
                    return Text.Leave_blank;
                case RadGridStringId.ImportWizardCaption:
                    return Text.Input_new_data;
                case RadGridStringId.ImportWizardEncoding:
                    return Text.Encoding;
                case RadGridStringId.ImportWizardFile:
                    return Text.File_1;
                // The already-selected and not-selected messages for wizard items are separate
                // from the GridViewImport messages with similar meaning above. Each pair has to be
                // kept in step by hand.
                case RadGridStringId.ImportWizardItemAlreadySelectedMessage:
                    return Text.The_property_is_already_selected;
                case RadGridStringId.ImportWizardItemNotSelectedMessage:
                    return Text.Select_a_file_propertie;
                case RadGridStringId.ImportWizardItemPropertiesWarning:
                    return Text.Select_a_file_propertie_en;
                case RadGridStringId.ImportWizardMapProperties:
                    return Text.Carterizar_table;
                case RadGridStringId.ImportWizardNewColumnsWarning:
                    return Text.Import_file_col_en;
                case RadGridStringId.ImportWizardPreview:
                    return Text.Visualizar_Data;
                case RadGridStringId.ImportWizardTable:
                    return Text.Table_1;
                case RadGridStringId.ImportWizardSelectSource:
                    return Text.Select_source;
                // ImportXmlImportName has its own member, unlike the Excel import name, which
                // shares Text.Procesar_file_name.
                case RadGridStringId.ImportXmlImportName:
                    return Text.Procesar_XML_file;
                // New ids are added as further cases. Any id that is never added shows as an empty
                // string in the grid.
                case RadGridStringId.Include:
                    return Text.Include;
            }

            // The base provider is not consulted, so the library's built-in text never appears.
            // For example, a RadGridStringId that is not listed above reaches this line and is
            // shown as a blank caption, menu item or message.
            return string.Empty;
        }
    }
}
