/*
 * Immutable record pairing an exercici's primary-key request with its closed flag.
 */
using MyApp.Common.Enums;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Data.Models;

public record ExerciciRootModel
{
    public ExerciciPkeysReq PkeysDto { get; init; }

    public SNEnum Tancat { get; init; }
}
