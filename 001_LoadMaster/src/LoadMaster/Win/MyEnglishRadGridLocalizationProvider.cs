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
        /// Replaces the grid's built-in lookup for every key. Keys without a case here return an
        /// empty string instead of the base provider's text, so a key missing from this switch
        /// shows as blank in the grid rather than in its default wording.
        /// </summary>
        public override string GetLocalizedString(string id)
        {
            // C# only allows compile-time constants as string case labels, so each TelerikStrings
            // member used here must be a const. The compiler rejects two labels with the same
            // value, so each key can be mapped only once. A null id matches no case and falls
            // through to the empty string.
            switch (id)
            {
                // The summary keys are format strings that the grid fills with its own values. The
                // returned text must keep the placeholders the grid expects, or the summary row
                // either loses the number or throws a FormatException when it is formatted.
                case TelerikStrings.SummaryFormatStringAverage:
                    return Text.Avg;
                case TelerikStrings.SummaryFormatStringCount:
                    return Text.Qty;
                case TelerikStrings.SummaryFormatStringMax:
                    return Text.Maxim;
                case TelerikStrings.SummaryFormatStringMin:
                    return Text.Minim;
                // The group header is also a format string. The placeholders must stay in the
                // returned text for the column name and value to appear.
                case TelerikStrings.GroupHeaderColumnNameFormat:
                    return Text.Colm;
                case TelerikStrings.UpdateFilter:
                    return Text.Update_filter;
                case TelerikStrings.ChooseACondition:
                    return Text.Choose_condition;
                case TelerikStrings.ChooseAValue:
                    return Text.Top1000;
                case TelerikStrings.Field:
                    return Text.FIELD_I;
                case TelerikStrings.Operator:
                    return Text.OPERATOR;
                case TelerikStrings.Value:
                    return Text.VALUE_GVIEW;
                case TelerikStrings.AddNewExpression:
                    return Text.Add_expression;
                case TelerikStrings.Add:
                    return Text.ADD_BUTTON;
                case TelerikStrings.Edit:
                    return  Text.EDIT;
                case TelerikStrings.MoveUp:
                    return Text.Move_up;
                case TelerikStrings.MoveDown:
                    return Text.Move_down;
                case TelerikStrings.HideGrouping:
                    return Text.Hide_panelix;
                case TelerikStrings.ShowGrouping:
                    return Text.Show_panelix;
                case TelerikStrings.OK:
                    return Text.OK;
                case TelerikStrings.Cancel:
                    return Text.CANCEL_BUTTON;
                // The pager texts are format strings filled by the grid with page figures, so
                // their placeholders have to stay in both the top and bottom variants.
                case TelerikStrings.PagerBottomFormatString:
                    return Text.PAGINA_BOTTOM_B;
                case TelerikStrings.PagerTopFormatString:
                    return Text.PAGINA_TOP_B;
                case TelerikStrings.FirstPageTooltip:
                    return Text.This_1;
                case TelerikStrings.LastPageTooltip:
                    return Text.Final_1;
                case TelerikStrings.NextPageTooltip:
                    return Text.Proximo_;
                case TelerikStrings.PreviousPageTooltip:
                    return Text.Anterior_7;
                case TelerikStrings.AddNewRecord:
                    return Text.Add_row;
                case TelerikStrings.ApplySort:
                    return Text.Apply_sort;
                case TelerikStrings.Collapse:
                    return Text.Close_;
                case TelerikStrings.ColumnChooser:
                    return Text.Column_chooser;
                case TelerikStrings.ClearSort:
                    return Text.Clear_sort;
                case TelerikStrings.ClearGrouping:
                    return Text.Clear_agrupa;
                case TelerikStrings.ConditionalFormattingMenuItem:
                    return Text.Conditional_;
                case TelerikStrings.ConditionalFormatting:
                    return Text.Condition_;
                case TelerikStrings.CustomFilter:
                    return Text.Custom_filter;
                case TelerikStrings.Delete:
                    return Text.Excluir;
                case TelerikStrings.DeleteRow:
                    return Text.Delete1;
                case TelerikStrings.Filter:
                    return Text.Filtrar_card;
                case TelerikStrings.FilterRow:
                    return Text.Filtro;
                case TelerikStrings.GroupByField:
                    return Text.Agrupar_des;
                case TelerikStrings.GroupByBox:
                    return Text.Arraste;
                case TelerikStrings.MergeCellsVertically:
                    return Text.Mesclar_cells;
                case TelerikStrings.NextMonth:
                    return Text.Proximo_one;
                case TelerikStrings.PreviousMonth:
                    return Text.Anterior_mes;
                case TelerikStrings.Today:
                    return Text.Hoje;
                // The edit caption is used as a format string. Placeholder braces in the returned
                // text must be kept, and literal braces must be doubled.
                case TelerikStrings.EditFormatString:
                    return Text._0_Selecionado;
                case TelerikStrings.GroupByThisColumn:
                    return Text.AGRUPAR_POR;
                case TelerikStrings.SortAscending:
                    return Text.Ordenar_asc;
                case TelerikStrings.SortDescending:
                    return Text.Ordenar_des;
                case TelerikStrings.DataError:
                    return Text.Data_er;
                case TelerikStrings.AddToGroup:
                    return Text.Add_to_grp;
                case TelerikStrings.BestFit:
                    return Text.Ajuste_ideal;
                case TelerikStrings.BestFitColumns:
                    return Text.Ajuste_forcas;
                case TelerikStrings.CopyCellValue:
                    return Text.Copiar;
                case TelerikStrings.CopyGroup:
                    return Text.Copiar_Gupo;
                case TelerikStrings.CopyColumn:
                    return Text.Copiar_columa;
                case TelerikStrings.Copy:
                    return Text.Copiar_fila;
                case TelerikStrings.FreezeColumn:
                    return Text.Freeze_columa;
                case TelerikStrings.FreezeColumnDescription:
                    return Text._1_Freeze_fixar_a_coluna_na_s_ua_posi__o;
                case TelerikStrings.UnfreezeColumn:
                    return Text.Unfreeze_coluna;
                case TelerikStrings.UnfreezeColumnDescription:
                    return Text._2_Descongela_a_coluna_retornando_para_a_posi__o_original;
                case TelerikStrings.AddColumnLeft:
                    return Text.Add_col_left;
                case TelerikStrings.AddColumnLeftDescription:
                    return Text._3_Adiciona_uma_nova_coluna_a_esquerda;
                case TelerikStrings.AddColumnRight:
                    return Text.Add_col_right;
                case TelerikStrings.AddColumnRightDescription:
                    return Text._4_Adiciona_uma_nova_coluna_a_direita;
                case TelerikStrings.HideColumn:
                    return Text.Hide_coln;
                case TelerikStrings.HideColumnDescription:
                    return Text._5_Hide_a_coluna;
                case TelerikStrings.ShowColumn:
                    return Text.Mostra_col;
                case TelerikStrings.ShowColumnDescription:
                    return Text._6_Exibe_a_coluna;
                case TelerikStrings.RemoveColumn:
                    return Text.Remover_coln;
                case TelerikStrings.RemoveColumnDescription:
                    return Text._7_Remove_a_coluna_desta_visualiz_ou_grade;
                case TelerikStrings.BestFitColumnDescription:
                    return Text._8_Ajuste_a_selecionada_ou_todas_as_col_nas_de_acordo_com_suas_necessidades_de_contedo;
                // The singular and plural best-fit description keys are distinct, so each gets its
                // own text even though the captions are alike.
                case TelerikStrings.BestFitColumnsDescription:
                    return Text._9_Ajuste_as_selecionado_ou_de_todas_as_colunas_em_todos_os_grupos_de_acordo_com_suas_necessidades_contedo;
                case TelerikStrings.AddToGroupDescription:
                    return Text._10_Adicionar_a_coluna_com_o_grupo;
                case TelerikStrings.GroupByThisColumnDescription:
                    return Text._11_Crie_uma_cole_o_de_grupamento_da_grade_com_base_nesta_coluna;
                case TelerikStrings.ClearGroupingDescription:
                    return Text._12_Limpa_todas_as_colunas_de_agrupar_da_grade;
                case TelerikStrings.CopyGroupDescription:
                    return Text._13_Copia_o_conte_do_da_coluna_para_a__rea_de_transfer_ncia;
                case TelerikStrings.CopyDescription:
                    return Text._14_Copia_os_conte_dos_de_v_rias_c_lulas_para_a__rea_de_transfer_ncia;
                case TelerikStrings.CopyCellDescription:
                    return Text._15_Copia_o_conte_do_da_c_lula_para_a__rea_de_transfer_ncia;
                case TelerikStrings.ClearFiltering:
                    return Text.Clear_Fltr;
                case TelerikStrings.ClearFilteringDescription:
                    return Text._16_Clear_Fltr;
                case TelerikStrings.InsertRow:
                    return Text.Insert_row;
                case TelerikStrings.InsertRowDescription:
                    return Text._17_Insere_uma_nova_linha_na_grade_antes_desta;
                case TelerikStrings.DeleteRowDescription:
                    return Text._18_Exclui_a_linha_da_grade;
                case TelerikStrings.EditRow:
                    return Text.Edit_row;
                case TelerikStrings.EditRowDescription:
                    return Text._19_Alterna_o_modo_de_edi_o_da_linha;
                case TelerikStrings.CopyCell:
                    return Text.Copy_cell;
                case TelerikStrings.NewRowEditMode:
                    return Text.New_row_mode;
                case TelerikStrings.EditRowEditMode:
                    return Text.Edit_row_edit_mode;
                case TelerikStrings.UpdateRow:
                    return Text.Update_row;
                case TelerikStrings.UpdateRowDescription:
                    return Text._20_Atualiza_as_altera_es_na_linha;
                case TelerikStrings.CancelRowChanges:
                    return Text.Cancel_row_changes;
                case TelerikStrings.CancelRowChangesDescription:
                    return Text._21_Cancela_as_altera_es_na_linha;
                // These two captions name the default template and the group-by template. They are
                // shown to the user, not used to look anything up.
                case TelerikStrings.GridViewDefaultTemplateCaption:
                    return Text.GRUPOS_IN;
                case TelerikStrings.GridGroupByGroupTemplateCaption:
                    return Text.DESIGUALES;
                case TelerikStrings.ChooseAFunction:
                    return Text.Choose_function;
                // The keys from here down are error and validation messages that the grid raises
                // or shows in dialogs. Their texts reach the user as message captions.
                case TelerikStrings.ColumnIndexOutOfRange:
                    return Text.Index_of_the_column;
                case TelerikStrings.ColumnIndexShouldBePositive:
                    return Text.Index_should;
                case TelerikStrings.EnterAValue:
                    return Text.Enter_a_value;
                case TelerikStrings.IncorrectValueTypeForMethod:
                    return Text.Incorrect_value;
                case TelerikStrings.NeedsAtleastOneCriterion:
                    return Text.The_criteria_collection_need_to_contain_at_least_one_item;
                // This text comes from a key whose name carries numbered placeholders. If the grid
                // formats it, it must keep all of them, and a placeholder used twice must keep the
                // same index in both places.
                case TelerikStrings.CriterionExistsInAnotherGroup:
                    return Text.The_specified_criterion_already__0___1__group_with_different__2__The_two__2_s_must_match_or_remove_the_criterion;
                case TelerikStrings.FieldNameCannotBeNullOrEmpty:
                    return Text.The_field_name_cannot_be_null_or_empty;
                case TelerikStrings.FieldNameZeroIndex:
                    return Text.The_argument_named_fieldName_must_contain_zero_character;
                case TelerikStrings.FunctionCannotBeTheOnlyFieldInChartGroup:
                    return Text.Aggregate;
                case TelerikStrings.MemberCannotBeTheOnlyMemberInChartGroup:
                    return Text.The_specified_member_already_has_a_group_in_the_criteria_collection_Members_cannot_be_ungrouped;
                case TelerikStrings.SeriesItemCannotBeTheOnlyItemInSeriesGroup:
                    return Text.The_only_item_in_the_first_series_group_cannot_be_removed_if_the_second_group_doesn_0027t_contain_Functions;
                case TelerikStrings.SeriesItemCannotBeTheOnlyFunctionInSeriesGroup:
                    return Text.The_only_item_in_the_second_series_group_cannot_be_removed_if_the_first_group_doesn_0027t_contain_Members;
                case TelerikStrings.ChangesIn:
                    return Text.Changes_in;
                case TelerikStrings.CurrentValue:
                    return Text.Valor_;
                // This is the save-progress format string. It takes two figures from the grid, the
                // saved count and the total, so both placeholders must stay.
                case TelerikStrings.UpdateFormatString:
                    return Text._0__of_1_changes_have_been_saved;
                case TelerikStrings.ClientApplicationServices:
                    return Text.Client_application_services;
                // The delete confirmation uses a text and a caption pair. Both keys must be
                // mapped, or the dialog shows one of them blank.
                case TelerikStrings.ConfirmDeleteText:
                    return Text.INPUT_DELETE_ROW;
                case TelerikStrings.ConfirmDeleteCaption:
                    return Text.Confirm_delete;
                case TelerikStrings.CultureSelectorToolText:
                    return Text.Culture;
                case TelerikStrings.DialogButtonApplyLayoutText:
                    return Text.To_apply_the_layout_of_this_element_to_other_elements_click_this_button;
                case TelerikStrings.DialogButtonCancelLayoutText:
                    return Text.Click_cancel_to_exit_this_dialog_box_without_making_any_changes_to_the_layout;
                case TelerikStrings.DialogButtonOKLayoutText:
                    return Text.About_decimal_and_file;
                case TelerikStrings.DialogButtonResetLayoutText:
                    return Text.To_reset_the_original_layout_to_its_default_settings_click_this_button;
                // The filtering dialog has its own button keys, separate from the general OK and
                // Cancel keys above. Changing one set does not change the other.
                case TelerikStrings.FilteringButtonCancel:
                    return Text.Cancel;
                case TelerikStrings.FilteringButtonClear:
                    return Text.Clear;
                case TelerikStrings.FilteringButtonClose:
                    return Text._Close;
                case TelerikStrings.FilteringButtonSave:
                    return Text._Save;
                case TelerikStrings.GridViewDecimalsValidationMessage:
                    return Text.The_value_of_the_Decimals_property_is_not_valid;
                case TelerikStrings.GridViewEnableAlternatingRowColorDescription:
                    return Text.Set_whether_the_background_color_of_row_should_alternate_between_rows;
                case TelerikStrings.GridViewEnableGroupingDescription:
                    return Text.Set_whether_the_grid_view_element_should_support_grouping;
                case TelerikStrings.GridViewEnablePagingDescription:
                    return Text.Indicates_whether_paging_support_should_be_enabled_for_the_grid_view;
                case TelerikStrings.GridViewEnableRowHeaderColumnDescription:
                    return Text.Indicates_whether_the_whole_column_that_contains_row_indicators_should_be_enabled_or_disabled;
                case TelerikStrings.GridViewEnableSortingDescription:
                    return Text.Get_or_set_whether_the_grid_view_element_should_support_sorting;
                case TelerikStrings.GridViewGridLinesDescription:
                    return Text.Get_or_set_the_way_lines_should_be_present_in_the_grid_view;
                case TelerikStrings.GridViewImportExcelMessage:
                    return Text.Get_file_not_selected;
                case TelerikStrings.GridViewImportFileName:
                    return Text.Procesar_file_name;
                case TelerikStrings.GridViewImportPropertyAlreadySelectedMessage:
                    return Text.property_already_selected;
                case TelerikStrings.GridViewImportPropertyNotSelectedMessage:
                    return Text.Property;
                case TelerikStrings.GridViewMultiSelectDescription:
                    return Text.Get_or_set_whether_the_grid_view_element_can_have_multiple_selected_rows;
                case TelerikStrings.GridViewPageIndexLessThanZeroError:
                    return Text.The_specified_page_index_is_smaller_than_the_first_page_index;
                case TelerikStrings.GridViewPageIndexOutOfRangeError:
                    return Text.The_specified_page_index_exceeds_the_interval_of_valid_indexes_for_this_PagedList;
                case TelerikStrings.GridViewPageSizeZeroOrLessError:
                    return Text.Page_size_cannot_be_zero_or_less;
                case TelerikStrings.GridViewShowColumnFooter:
                    return Text.Get_or_set_whether_the_grid_view_element_should_support_sorting;
                case TelerikStrings.GridViewShowRowHeaderColumnDescription:
                    return Text.Indicates_whether_the_grid_view_should_show_the_default_RowHeaderColumn;
                case TelerikStrings.GridViewSumGreaterThenDecimalValue:
                    return Text.Get_or_set_whether_the_grid_view_element_should_support_sorting;
                case TelerikStrings.ClearValueEditorSettings:
                    return Text.Clear_filter_value;
                case TelerikStrings.GridViewViewDevelopment:
                    return Text.The_grid_view_element_in_development_and_has_a_lot_of_bugs_Use_it_at_your_0027re_own_risk;
                case TelerikStrings.GridViewViewUnsupported:
                    return Text.The_flow_view_definition_for_GridViewElement_is_not_supported_by_Telerik;
                case TelerikStrings.GridViewViewVirtualized:
                    return Text.Get_or_set_whether_this_instance_of_RadGridView_supports_Virtualization_which_is_a_set_of_techniques_used_to_decrease_the_number_of_bound_and_rendered_items_which_leads_to_faster_drawing_and_lower_memory_consumption;
                case TelerikStrings.GroupHeaderColumnNameSumFormat:
                    return Text.Sum_is;
                case TelerikStrings.ImageCaption:
                    return Text.Image_cap;
                // The image file prompt goes to a file dialog filter. That filter needs
                // description and pattern pairs separated by vertical bars, and a malformed filter
                // makes the dialog throw when it is set.
                case TelerikStrings.ImageFileFilterPrompt:
                    return Text.Image_Files_pic_png_bmp_gif_ico_emf_wmf_ima_jpg_dib_jpeg_jpe_jfif_tif_tiff_exif_All_files_;
                case TelerikStrings.ImageFilterText:
                    return Text.Choose_an_image;
                // The import wizard keys are looked up one by one as the wizard builds each page.
                // Any key not mapped here leaves that label empty.
                case TelerikStrings.ImportButtonImportText:
                    return Text.Choose_a_file;
                case TelerikStrings.ImportDefaultColumnValue:
                    return Text.Select_a_field;
                // The import-name keys for Excel and XML return separate texts, while the Excel
                // import name and the grid's import file name share one text. Editing that shared
                // text changes both places.
                case TelerikStrings.ImportExcelImportName:
                    return Text.Procesar_file_name;
                case TelerikStrings.ImportExcelSheetName:
                    return Text.Sheet_name;
                case TelerikStrings.ImportHeaderFileType:
                    return Text.Select_the_type_of_file;
                case TelerikStrings.ImportHeaderTableName:
                    return Text.Table_name;
                case TelerikStrings.ImportInvalidFormatTitleMessage:
                    return Text.The_selected_file_has_an_invalid_format;
                case TelerikStrings.ImportInvalidFormatDescriptionMessage:
                    return Text.ImportInvalidFormatDescriptionMessage;
                case TelerikStrings.ImportInvalidSourceTitleMessage:
                    return Text.The_Excel_source_selected_is_invalid;
                case TelerikStrings.ImportInvalidSourceDescriptionMessage:
                    return Text.Try_to_selected_a_valid_workbook_or_sheet;
                case TelerikStrings.ImportLeaveBlank:
                    return Text.Leave_blank;
                case TelerikStrings.ImportWizardCaption:
                    return Text.Input_new_data;
                case TelerikStrings.ImportWizardEncoding:
                    return Text.Encoding;
                case TelerikStrings.ImportWizardFile:
                    return Text.File_1;
                case TelerikStrings.ImportWizardItemAlreadySelectedMessage:
                    return Text.The_property_is_already_selected;
                case TelerikStrings.ImportWizardItemNotSelectedMessage:
                    return Text.Select_a_file_propertie;
                case TelerikStrings.ImportWizardItemPropertiesWarning:
                    return Text.Select_a_file_propertie_en;
                case TelerikStrings.ImportWizardMapProperties:
                    return Text.Carterizar_table;
                case TelerikStrings.ImportWizardNewColumnsWarning:
                    return Text.Import_file_col_en;
                case TelerikStrings.ImportWizardPreview:
                    return Text.Visualizar_Data;
                case TelerikStrings.ImportWizardTable:
                    return Text.Table_1;
                case TelerikStrings.ImportWizardSelectSource:
                    return Text.Select_source;
                case TelerikStrings.ImportXmlImportName:
                    return Text.Procesar_XML_file;
                case TelerikStrings.Include:
                    return Text.Include;
            }

            // Reached for every key not listed above, including null and keys added to the grid
            // later. Returning the empty string keeps callers from receiving null.
            return string.Empty;
        }
    }
}
