/*
 * Holds a partner listing under a category (CategoriaParceiroId): contact and location data, five
 * decimal rating fields, and the validation fields also used by Categoria.
 */
using System;
using System.Collections.Generic;

namespace Melnolix.Domain.Dtos;
public class Parceiro
{
    public string UrlCapa { get; set; }
    public string CategoriaParceiroId { get; set; }
    public string Titulo { get; set; }
    public string EnderecoCompleto { get; set; }
    public string Autor { get; set; }
    public string Website { get; set; }
    public string WhatsApp { get; set; }
    public string Descricao { get; set; }
    /// <summary>
    /// Plain doubles; nothing in this type checks their range.
    /// </summary>
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    /// <summary>
    /// Atendimento through Localizacao are decimals with no range enforced here.
    /// </summary>
    public decimal Atendimento { get; set; }
    public decimal QualitdadeProduto { get; set; }
    public decimal Ambiente { get; set; }
    public decimal Preco { get; set; }
    public decimal Localizacao { get; set; }
    public string Id { get; set; }
    public bool ValidatedCalled { get; set; }
    public Dictionary<string, string> ErrosValidacao { get; set; }
    public object Erros { get; set; }
    public DateTime DataCadastro { get; set; }
}
