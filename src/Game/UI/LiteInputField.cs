/*
 * Strips every character that is not a letter or digit from the field's text each time the value
 * changes. Awake installs new end-edit and value-changed events, and OnDestroy removes the
 * listeners it added.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Game.Managers;
using Game.Network;
using Garmerel.Utils;

namespace Game.UI
{
    public class LiteInputField : InputField
    {
        private SubmitEvent _submitEvent;
        private OnChangeEvent _changeEvent;

        protected override void Awake()
        {
            _submitEvent = new SubmitEvent();
            _submitEvent.AddListener(OnEndEdit);
            // The field's previous onEndEdit event object is replaced here, so listeners added to
            // that object in the Inspector no longer receive calls.
            onEndEdit = _submitEvent;

            _changeEvent = new OnChangeEvent();
            _changeEvent.AddListener(OnValueChanged);
            onValueChanged = _changeEvent;
        }

        protected override void OnDestroy()
        {
            _submitEvent.RemoveListener(OnEndEdit);
            _changeEvent.RemoveListener(OnValueChanged);
        }

        private void OnValueChanged(string input)
        {
            text = ToAlphaNumeric(input);
        }

        private void OnEndEdit(string input)
        {
        }

        private string ToAlphaNumeric(string val)
        {
            // Matches runs of characters that are neither Unicode letters nor numbers, so "a b-1!"
            // becomes "ab1" and non-Latin letters are kept.
            string pattern = @"[^\p{L}\p{N}]+";
            var regex = new Regex(pattern);
            var res = regex.Replace(val, string.Empty);
            return res;
        }
    }
}
